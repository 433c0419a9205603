/*
 * Groups palette items so a single call gives every item in Items the same click callback.
 */
using System;
using System.Collections.Generic;
using Game;

namespace DevTools.Game.Panels
{
    public class ItemPanel : UnityEngine.MonoBehaviour
    {
        public List<Item> Items;
        public void SetCallback(Action<Item> callback)
        {
            Items.ForEach(i => i.SetCallback(callback));
        }
    }
}
