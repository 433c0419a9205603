/*
 * A movable, selectable, hintable item whose sprite comes from DownItemData's type. Both
 * initialization paths run the base version and then set the sprite. InitializeComponents fetches
 * the default move, select and hint components, initializes move and select, and registers the
 * item's own interfaces under property keys 0, 3 and 8. Damage calls only fire the damaged signal;
 * Collect fires check-task and publishes ReleaseItem with no delay.
 */
namespace Game
{
	using System.Collections.Generic;
	using UnityEngine;
	using Field.Events;
	using Moving;

	public class DownItem : BaseItem, IMovable, ISelectable, IHintable, IItemProperty
	{
		#region Private Fields

		[SerializeField]
		private tk2dSprite _sprite;

		private IMoveComponent _moveComponent;
		private ISelectComponent _selectComponent;
		private IHintComponent _hintComponent;

		#endregion

		#region Public Methods

		public override void Damage()
		{
			// Both damage paths fire the same signal and change nothing else here.
			this._itemDamagedSignal.Fire(this, false, 0f);
		}

		public override void DamageAsNear()
		{
			this._itemDamagedSignal.Fire(this, false, 0f);
		}

		public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
		{
			base.Initialize(coords, data, parent, initializationType);
			this.Initialize(data);
		}

		public override void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent, Vector3 position)
		{
			base.InitializeWithPosition(coords, data, parent, position);
			this.Initialize(data);
		}

		public void Collect()
		{
			this._checkTaskSignal.Fire(this, true);
			// Check-task fires before the release request, so the item is still reported as this
			// item.
			EventPublisher.Publish(new ReleaseItem(this, 0f));
		}

		public void StartHint()
		{
			this._hintComponent.StartHint();
		}

		public void StopHint()
		{
			this._hintComponent.StopHint();
		}

		public void Select(bool value)
		{
			this._selectComponent.Select(value);
		}

		public void Move(MoveInfo moveInfo)
		{
			this._moveComponent.Move(moveInfo);
		}

		#endregion

		#region Private Methods

		private void Initialize(BaseItemData data)
		{
			// The data must be DownItemData: the 'as' cast gives null for any other type and
			// reading Type then throws.
			this._sprite.SetSprite(this.GetSpriteName((data as DownItemData).Type));
		}

		private string GetSpriteName(DownItemType type)
		{
			switch (type)
			{
				case DownItemType.Compass:
					return "down_item_compass";
				case DownItemType.Binoculars:
					return "down_item_binoculars";
				case DownItemType.Flask:
					return "down_item_flask";
			}

			// Any type not listed above falls back to the compass sprite.
			return "down_item_compass";
		}

		protected override void InitializeComponents()
		{
			base.InitializeComponents();

			this._moveComponent = this.GetComponent<DefaultMoveComponent>();
			this._moveComponent.Initialize();
			this._selectComponent = this.GetComponent<DefaultSelectComponent>();
			this._selectComponent.Initialize();
			// The hint component is only fetched; DefaultHintComponent has no Initialize step.
			this._hintComponent = this.GetComponent<DefaultHintComponent>();

			this._properties = new Dictionary<int, IItemProperty>
			{
				{0, this.gameObject.GetInterface<IMovable>()},
				{3, this.gameObject.GetInterface<ISelectable>()},
				{8, this.gameObject.GetInterface<IHintable>()}
			};
		}

		#endregion
	}
}
