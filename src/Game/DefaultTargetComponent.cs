/*
 * Turns mouse input on an item into injected signals: a click fires TargetableItemClicked unless
 * IsBlocked is set, and entering the item with the left button held fires TargetableItemEntered.
 * Initialize must run first to cache the item.
 */
namespace Game
{
	using Signals;
	using UnityEngine;
	using Zenject;

	public class DefaultTargetComponent : MonoBehaviour, ITargetComponent
	{
		#region Private Fields

		[Inject]
		private readonly TargetableItemClicked.Trigger _targetableItemClickedTrigger;

		[Inject]
		private readonly TargetableItemEntered.Trigger _targetableItemEnteredTrigger;

		[SerializeField]
		private bool _isBlocked;
		private BaseItem _item;

		#endregion

		#region Public Methods

		public bool IsBlocked
		{
			get { return this._isBlocked; }
			set { this._isBlocked = value; }
		}

		public void Initialize()
		{
			this._item = this.GetComponent<BaseItem>();
		}

		#endregion

		#region Private Methods

		private void OnMouseDown()
		{
			if (this._isBlocked)
			{
				return;
			}

			this._targetableItemClickedTrigger.Fire(this._item);
		}

		/// <summary>
		/// Unlike the click, this path does not check IsBlocked; it fires only while the left
		/// button is held.
		/// </summary>
		private void OnMouseEnter()
		{
			if (!Input.GetMouseButton(0))
			{
				return;
			}

			this._targetableItemEnteredTrigger.Fire(this._item);
		}

		#endregion
	}
}
