/*
 * Base palette entry. Start subscribes to the sibling tk2dUIItem's down and up events. A release
 * counts as a tap, invoking the callback from SetCallback, only when the pointer moved at most 20
 * pixels since the press.
 */
using System;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.DevTools.Panels
{
	public class Item : MonoBehaviour
	{
		public ItemType ItemType;
		
		private Vector2 _downPoint;
		private Action<Item> _callback;

		public void SetCallback(Action<Item> callback)
		{
			_callback = callback;
		}

		protected void OnDown()
		{
			_downPoint = Input.mousePosition;
		}

		protected void OnUp()
		{
			if (Vector2.Distance(_downPoint, Input.mousePosition) > 20f)
			{
				return;
			}
			
			_callback(this);
		}

		protected void Start()
		{
			var tk2dUiItem = GetComponent<tk2dUIItem>();
			tk2dUiItem.OnDown += OnDown;
			tk2dUiItem.OnUp += OnUp;
		}
	}
}
