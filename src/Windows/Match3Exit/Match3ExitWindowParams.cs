/*
 * Holds the exited level's info and an optional callback that the exit window invokes with
 * LevelDefeatReason.Exit after closing.
 */
namespace Windows.Match3Exit
{
    using Match3.Worlds.LevelInfo;
    using Scenes.Match3.Tasks;
    
    public class Match3ExitWindowParams : IWindowParams
    {
        public readonly ILevelInfo LevelInfo;
        public readonly System.Action<LevelDefeatReason> Defeat;
        
        
        public Match3ExitWindowParams(ILevelInfo levelInfo, System.Action<LevelDefeatReason> defeat)
        {
            LevelInfo = levelInfo;
            Defeat = defeat;
        }
    }
}
