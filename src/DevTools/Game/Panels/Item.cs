/*
 * Base for palette items: a press and release through the tk2dUIItem on the same object counts as
 * a click only when the pointer moved 20 pixels or less, and then the callback from SetCallback
 * receives this item.
 */
using System;
using Game;
using UnityEngine;

namespace DevTools.Game.Panels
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
            // A longer move is treated as a drag, so no click fires.
            if (Vector2.Distance(_downPoint, Input.mousePosition) > 20)
                return;

            _callback(this);
        }

        /// <summary>
        /// Needs a tk2dUIItem component on the same GameObject.
        /// </summary>
        protected void Start()
        {
            tk2dUIItem uiItem = GetComponent<tk2dUIItem>();
            uiItem.OnDown += OnDown;
            uiItem.OnUp += OnUp;
        }
    }
}
