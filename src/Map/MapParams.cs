/*
 * Scene parameters for entering the map: the entry mode, the scene that was left and, optionally,
 * the last played level, whose season MapController prefers when it picks the starting season.
 */
using Scenes;

namespace Map
{
    public partial class MapParams : BaseSceneParams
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
        /// A null instance makes MapController take the season from the opened level instead.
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
