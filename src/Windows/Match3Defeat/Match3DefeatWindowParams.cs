/*
 * Immutable bundle that the defeat window and its sections read: the defeat reason, the current
 * tasks shown by the classic section's tasks panel, and the level info and level model used for
 * the title, header skin and replaying.
 */
namespace Windows.Match3Defeat
{
    using System.Collections.Generic;
    using Match3.Models.Seasons.Levels;
    using Match3.Tasks;
    using Match3.Worlds.LevelInfo.ClassicWorld;
    using Scenes.Match3.Tasks;
    using Scenes.Modules.TasksPanels;
    
    public class Match3DefeatWindowParams : IWindowParams
    {
        /// <summary>
        /// Chooses both the section prefab and, on replay, the Match3Origin passed to the starter.
        /// </summary>
        public readonly LevelDefeatReason LevelDefeatReason;
        public readonly List<CurrentTask> Tasks;
        public readonly ClassicWorldLevelInfo LevelInfo;
        public readonly LevelModel LevelModel;
        
        
        public Match3DefeatWindowParams(List<CurrentTask> tasks, ClassicWorldLevelInfo levelInfo, LevelModel levelModel, LevelDefeatReason levelDefeatReason)
        {
            Tasks = tasks;
            LevelInfo = levelInfo;
            LevelModel = levelModel;
            LevelDefeatReason = levelDefeatReason;
        }
    }
}
