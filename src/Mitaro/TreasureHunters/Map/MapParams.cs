/*
 * Scene params for entering the map: the entry mode, the previous scene and, if given, the last
 * played level, whose season then decides which season the map opens on.
 */
using Mitaro.TreasureHunters.Scenes;

namespace Mitaro.TreasureHunters.Map
{
    public class MapParams : BaseSceneParams
    {
        public MapEntryMode Mode;

        public SceneId PreviousScene;

        public LastPlayedLevelData LastPlayedLevel;

        public MapParams(MapEntryMode mode, SceneId previousScene, LastPlayedLevelData lastPlayedLevel = null)
        {
            Mode = mode;
            PreviousScene = previousScene;
            LastPlayedLevel = lastPlayedLevel;
        }

        /// <summary>
        /// Defaults to null when left out of the constructor.
        /// </summary>
        public class LastPlayedLevelData
        {
            public int Level;

            public int Season;

            public LevelType LevelType;

            public LastPlayedLevelData(int level, int season, LevelType levelType)
            {
                Level = level;
                Season = season;
                LevelType = levelType;
            }
        }
    }
}
