/*
 * Groups palette entries and gives one shared tap callback to each of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.DevTools.Panels
{
	public class ItemPanel : MonoBehaviour
	{
		public List<Item> Items;
		
		public void SetCallback(Action<Item> callback)
		{
			foreach (var item in Items)
			{
				item.SetCallback(callback);
			}	
		}
	}
}
