/*
 * Shows or hides a selection indicator and publishes mouse events for its item: a click publishes
 * SelectableItemClick, and entering the item with the left button held publishes
 * SelectableItemEnter. Initialize must run first so the events carry the item.
 */
namespace Game
{
	using UnityEngine;
	using global::Game.Field.Events;

	public class DefaultSelectComponent : MonoBehaviour, ISelectComponent
	{
		#region Private Fields

		[SerializeField]
		private GameObject _indicator;

		private BaseItem _item;

		#endregion

		#region Public Methods

		public void Select(bool value)
		{
			this._indicator.SetActive(value);
		}

		public void Initialize()
		{
			this._item = this.GetComponent<BaseItem>();
		}

		#endregion

		#region Private Methods

		private void OnMouseDown()
		{
			EventPublisher.Publish(new SelectableItemClick(this._item));
		}

		private void OnMouseEnter()
		{
			// Only reports entry while the left button is down, so sweeping the pointer over items
			// reports each one in turn.
			if (!Input.GetMouseButton(0))
			{
				return;
			}

			EventPublisher.Publish(new SelectableItemEnter(this._item));
		}

		#endregion
	}
}
