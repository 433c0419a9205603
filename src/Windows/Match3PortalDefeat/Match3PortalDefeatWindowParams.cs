/*
 * Immutable parameters for the portal defeat window: the tasks shown with their remaining counts,
 * the portal level info and level model used to replay or skip, and the defeat reason that picks
 * the replay origin.
 */
using System.Collections.Generic;
using Match3.Models.Seasons.Levels;
using Match3.Tasks;
using Match3.Worlds.LevelInfo.Portal;
using Scenes.Match3.Tasks;

namespace Windows.Match3PortalDefeat
{
    public class Match3PortalDefeatWindowParams : IWindowParams
    {
        public readonly LevelDefeatReason LevelDefeatReason;
        public readonly List<CurrentTask> Tasks;
        public readonly PortalLevelInfo LevelInfo;
        public readonly LevelModel LevelModel;
        
        public Match3PortalDefeatWindowParams(List<CurrentTask> tasks, PortalLevelInfo levelInfo, LevelModel levelModel, LevelDefeatReason levelDefeatReason)
        {
            Tasks = tasks;
            LevelInfo = levelInfo;
            LevelModel = levelModel;
            LevelDefeatReason = levelDefeatReason;
        }
    }
}
