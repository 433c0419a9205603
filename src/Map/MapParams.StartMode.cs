using Match3.Worlds.LevelInfo;
using Scenes;

// The rewrite's members of the map params (no file of the project held them), written from their callers: its
// windows and buttons load the Map with the scene they leave, a start mode and the level to go on with
// (`new MapParams(SceneId.Match3, MapStartMode.Classic, levelInfo)`), and LevelsManager reads MapStartMode. The
// primary's members of this class stay as they are.
namespace Map
{
    public partial class MapParams : ISceneParams
    {
        public readonly MapStartMode MapStartMode;
        public readonly ILevelInfo LevelInfo;

        public MapParams(SceneId previousScene, MapStartMode mapStartMode, ILevelInfo levelInfo = null)
        {
            PreviousScene = previousScene;
            MapStartMode = mapStartMode;
            LevelInfo = levelInfo;
        }
    }
}
