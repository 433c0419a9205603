using Match3.ControlsLocking;
using Match3.Worlds.LevelInfo.ClassicWorld;
using Match3.Worlds.LevelInfo.Portal;
using Models.Roots.Players.Scenes.Match3;
using Scenes;
using Scenes.Match3.Tasks;
using Windows;
using Windows.Match3Defeat;
using Windows.Match3PortalDefeat;

namespace Match3.Finalizing
{
    /// <summary>
    /// Ends the match: on a defeat (no moves, a bomb, the owls, the player's exit) the controls lock
    /// for good and the defeat window of the level's world opens with the tasks as they stand.
    /// </summary>
    public class Finalizer
    {
        private readonly TasksModel _tasksModel;

        public Finalizer(TasksModel tasksModel)
        {
            _tasksModel = tasksModel;
        }

        public void Defeat(LevelDefeatReason levelDefeatReason)
        {
            ControlsLocker.AddLockSource(ControlsLockSource.GameEnding);

            var match3Params = ScenesManager.GetSceneParams<Match3Params>(SceneId.Match3);
            var portalLevelInfo = match3Params.LevelInfo as PortalLevelInfo;
            if (portalLevelInfo != null)
            {
                WindowsManager.OpenWindow(WindowId.Match3PortalDefeat, new Match3PortalDefeatWindowParams(
                    _tasksModel.CurrentTasks, portalLevelInfo, match3Params.LevelModel, levelDefeatReason));
                return;
            }

            WindowsManager.OpenWindow(WindowId.Match3Defeat, new Match3DefeatWindowParams(_tasksModel.CurrentTasks,
                (ClassicWorldLevelInfo) match3Params.LevelInfo, match3Params.LevelModel, levelDefeatReason));
        }
    }
}
