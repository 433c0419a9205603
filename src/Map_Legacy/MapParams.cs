/*
 * Params for entering the map: entry mode, the scene left, and an optional last-played level whose
 * Season MapController opens at, and which it clears when switching to the next season.
 */
using Legacy;
using Scenes;

namespace Map_Legacy {
	public class MapParams : ISceneParams {
		public MapEntryMode Mode;
		public SceneId PreviousSceneId;

		public LastPlayedLevelData LastPlayedLevel;

		public MapParams(MapEntryMode mode, SceneId previousSceneId, LastPlayedLevelData lastPlayedLevel = null) {
			Mode = mode;
			PreviousSceneId = previousSceneId;
			LastPlayedLevel = lastPlayedLevel;
		}

		public class LastPlayedLevelData {
			public int Level;
			public int Season;
			public LevelType LevelType;

			public LastPlayedLevelData(int level, int season, LevelType levelType) {
				Level = level;
				Season = season;
				LevelType = levelType;
			}
		}
	}
}
