/*
 * Declares the kinds of level to load and the loader contract that returns a level's tasks, stars
 * or full model by season index, level index and kind.
 */
using Match3.Models.Seasons.Levels;
using Match3.Models.Seasons.Levels.Rows;
using Match3.Models.Seasons.Levels.Stars;
using Match3.Models.Seasons.Levels.Tasks;
using Newtonsoft.Json;
using UnityEngine;

namespace Legacy
{
	/// <summary>
	/// This is separate from Map.Levels.LevelType, which has only Normal and Paywall.
	/// </summary>
	public enum LevelType
	{
		Normal,
		PayWall,
		Metaworld,
		MetaworldV2,
		LevelEditor
	}

	public interface ILevelLoader
	{
		TasksModel GetTaskForLevel(int seasonIndex, int levelIndex, LevelType levelType);
		StarsModel GetStarsForLevel(int seasonIndex, int levelIndex, LevelType levelType);
		LevelModel GetLevel(int seasonIndex, int levelIndex, LevelType levelType);
	}
}
