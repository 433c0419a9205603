/*
 * Unity component that holds the explosion prefab and a table mapping item type and color to an
 * animation name, which GetAnimationName looks up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExplosionsPoolView : MonoBehaviour {

	[Serializable]
	public class ExplosionData
	{
		[Serializable]
		public class AnimationData
		{
			public ItemColor color;
			public string animationName;
		}

		public ItemType itemType;
		public List<AnimationData> data = new List<AnimationData>();
	}

	public GameObject ExplosionPrefab;
	public List<ExplosionData> ExplosionsData = new List<ExplosionData>();

	public string GetAnimationName(ItemType itemType, ItemColor color)
	{
		foreach (var explosionData in ExplosionsData)
		{
			if (explosionData.itemType != itemType)
				continue;
			var animationData = explosionData.data.FirstOrDefault (d => d.color == color);
			// Only the first entry with a matching item type is searched; if it lacks the color,
			// the result is null even when a later entry for that type has it.
			return animationData != null ? animationData.animationName : null;
		}
		// No entry for the item type gives an empty string, not null.
		return String.Empty;
	}
}
