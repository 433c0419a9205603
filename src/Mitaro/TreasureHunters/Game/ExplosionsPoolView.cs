/*
 * Inspector table that maps an item type and colour to an explosion animation name, together with
 * the prefab that ExplosionsPool instantiates for every effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game
{
	public class ExplosionsPoolView : MonoBehaviour
	{
		public GameObject ExplosionPrefab;
		public List<ExplosionData> ExplosionsData = new List<ExplosionData>();
		
		/// <summary>
		/// Also returns an empty string when no entry lists the item type at all.
		/// </summary>
		public string GetAnimationName(ItemType itemType, ItemColor color)
		{
			foreach (var explosionData in ExplosionsData)
			{
				if (explosionData.itemType != itemType)
				{
					continue;
				}
				
				// Only the first entry for the type is checked; when no colour matches, the name is
				// empty.
				return explosionData.data.FirstOrDefault(i => i.color == color)?.animationName ?? string.Empty;
			}
			
			return string.Empty;
		}
		
		[Serializable]
		public class ExplosionData
		{
			public ItemType itemType;
			public List<AnimationData> data = new List<AnimationData>();

			[Serializable]
			public class AnimationData
			{
				public ItemColor color;
				public string animationName;
			}
		}
	}
}
