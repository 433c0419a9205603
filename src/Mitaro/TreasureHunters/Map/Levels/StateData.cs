/*
 * Pairs a level state with the sprite name and outline color used for it.
 */
using System;
using UnityEngine;

namespace Mitaro.TreasureHunters.Map.Levels
{
	[Serializable]
	public class StateData
	{
		public LevelState LevelState;
		public Color OutlineColor;
		public string SpriteName;
	}
}
