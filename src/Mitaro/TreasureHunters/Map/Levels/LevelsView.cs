/*
 * Holds each level's marker and map scroll offset; a level's position in the list is its level
 * index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mitaro.TreasureHunters.Map.Levels
{
	public class LevelsView : MonoBehaviour
	{
		public List<LevelData> Levels = new List<LevelData>();

		[System.Serializable]
		public class LevelData
		{
			public BaseLevelController LevelController;
			public float MapOffset;
		} 
	}
}
