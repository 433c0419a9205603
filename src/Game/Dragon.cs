/*
 * One segment of a dragon, linked to its neighbours through DragonData's Prev and Next; the part
 * with no Prev is the head. Initialize shows a paused head or tail clip, flips the head sprite,
 * and rotates the part by where its neighbour lies; parts created at runtime scale in. Damage of
 * any part goes to the shared DragonController, which decides which part is destroyed. Destroy
 * resumes the paused clip and releases the item after 0.6 s.
 */
namespace Game
{
	using System.Collections.Generic;
	using Field.Events;
	using UnityEngine;
	using DG.Tweening;

	public class Dragon : BaseItem
	{
		#region Private Fields

		[SerializeField]
		private tk2dSpriteAnimator _animator;

		private ITargetComponent _targetComponent;

		private DragonController _dragonController;

		private DragonData _data;

		#endregion

		#region Public Methods

		public DragonData Data => this._data;

		public bool IsHead => this._data.Prev == null;

		public DragonController DragonController
		{
			get { return this._dragonController; }
			set { this._dragonController = value; }
		}

		public override void Damage()
		{
			this._itemDamagedSignal.Fire(this, false, 0f);
			this._dragonController.DamageDragon();
		}

		public override void DamageAsNear()
		{
			this._itemDamagedSignal.Fire(this, false, 0f);
			this._dragonController.DamageDragon();
		}

		public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
		{
			base.Initialize(coords, data, parent, initializationType);

			this._data = data as DragonData;

			// Rotation is cleared first, because TurnAway leaves it unchanged when the neighbour
			// shares this part's coords.
			this._transform.localRotation = Quaternion.identity;

			var animationName = this.IsHead ? "DragonHead" : "DragonTail";

			this._animator.Stop();
			this._animator.Play(animationName);
			// The clip is held paused until Destroy resumes it.
			this._animator.Pause();

			if (this.IsHead)
			{
				this._animator.GetComponent<tk2dSprite>().FlipY = true;

				if (this._data.Next != null)
				{
					// A single-part head has no neighbour and keeps the cleared rotation.
					this.TurnAway(this._data.Next.Coords);
				}
			}
			else
			{
				this._animator.GetComponent<tk2dSprite>().FlipY = false;
				// A part that is not the head always has a Prev, so this reference is set.
				this.TurnAway(this._data.Prev.Coords);
			}

			if (initializationType == ItemInitializationType.AtRuntime)
			{
				// Parts created at runtime grow from zero to full size over 0.45 s with an
				// overshoot.
				this._animator.transform.localScale = new Vector3(0f, 0f, 1f);

				this._animator.transform
					.DOScale(1f, 0.45f)
					.SetEase(Ease.OutBack);
			}
		}

		public void Destroy()
		{
			this._animator.Resume();
			EventPublisher.Publish(new ReleaseItem(this, 0.6f));
		}

		public void Move(ItemCoords targetCoords)
		{
			var targetPosition = this._positionHelper.GetLocalPosition(targetCoords, this.ItemType);

			// Only the transform moves here; Coords are left to the caller.
			this._transform.DOLocalMove(targetPosition, 0.4f)
				.SetEase(Ease.OutSine);
		}

		public void TurnAway(ItemCoords targetCoords)
		{
			// J is checked before I, so a diagonal neighbour is decided by J. Examples: larger J
			// gives 0 degrees, larger I 90, smaller J 180, smaller I -90.
			if (targetCoords.J > this.Coords.J)
			{
				this._transform.localRotation = Quaternion.identity;
			}
			else if (targetCoords.I > this.Coords.I)
			{
				this._transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
			}
			else if (targetCoords.J < this.Coords.J)
			{
				this._transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
			}
			else if (targetCoords.I < this.Coords.I)
			{
				this._transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
			}
		}

		#endregion

		#region Private Methods

		protected override void InitializeComponents()
		{
			base.InitializeComponents();

			this._targetComponent = this.GetComponent<DefaultTargetComponent>();
			this._targetComponent.Initialize();

			// Only the targetable property is registered, under key 4.
			this._properties = new Dictionary<int, IItemProperty>
			{
				{4, this.gameObject.GetInterface<ITargetable>()}
			};
		}

		#endregion
	}
}
