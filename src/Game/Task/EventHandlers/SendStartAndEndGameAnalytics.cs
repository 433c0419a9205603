/*
 * Sends start, win and lose analytics to two analytics controllers in response to task events.
 * Start and end events report the task controller's current targets as they stand when the event
 * is handled. Which events are sent on a loss depends on the lose context carried by the message.
 */
using Game.Task.Events;
using Windows.LevelDefeat;

namespace Game.Task.EventHandlers
{
    [EventHandlerOrder(-10)]
    public class SendStartAndEndGameAnalytics : IEventHandler<TaskControllerInitialized>, IEventHandler<UserWonLevel>, IEventHandler<UserLostLevel>
    {
        private readonly Analytics.Main.IMainAnalyticsController _mainAnalyticsController;
        private readonly Analytics.NorneRio.INorneRioAnalyticsController _norneRioAnalyticsController;
        private readonly ITaskController _taskController;
        private readonly Scenes.SceneParamsHolder _sceneParamsHolder;

        public SendStartAndEndGameAnalytics(
            Analytics.Main.IMainAnalyticsController mainAnalyticsController,
            Analytics.NorneRio.INorneRioAnalyticsController norneRioAnalyticsController,
            ITaskController taskController,
            Scenes.SceneParamsHolder sceneParamsHolder)
        {
            _mainAnalyticsController = mainAnalyticsController;
            _norneRioAnalyticsController = norneRioAnalyticsController;
            _taskController = taskController;
            _sceneParamsHolder = sceneParamsHolder;
        }

        public void Handle(TaskControllerInitialized eventMessage)
        {
            // The level's try count picks the start event: exactly 1 sends the new-game event with
            // the season, and any other value, including 0, sends the replay event.
            var gameParams = _sceneParamsHolder.GetParams<GameParams>(Scenes.SceneId.Game);
            var tryCount = UserDataHolder.GetLevelTryCount(gameParams.Season, gameParams.Level, gameParams.LevelType);
            if (tryCount == 1)
            {
                _mainAnalyticsController.SendNewGameEvent(gameParams.Season, _taskController.CurrentTargets);
            }
            else
            {
                _mainAnalyticsController.SendReplayGameEvent(_taskController.CurrentTargets);
            }

            // The second controller gets the same start event on first tries and on replays.
            _norneRioAnalyticsController.SendStartGameEvent();
        }

        public void Handle(UserWonLevel eventMessage)
        {
            _mainAnalyticsController.SendWinGameEvent(_taskController.CurrentTargets);
            _norneRioAnalyticsController.SendEndGameWinEvent();
        }

        public void Handle(UserLostLevel eventMessage)
        {
            // Only EndMoves and Exit reach the main controller. Bird, Cats, Dragon, Petard and
            // Sands go only to the second controller, and any other context sends nothing.
            switch (eventMessage.Context)
            {
                case LevelLoseContext.EndMoves:
                    _mainAnalyticsController.SendLoseGameEvent(_taskController.CurrentTargets);
                    _norneRioAnalyticsController.SendEndGameLoseEndMovesEvent();
                    break;

                case LevelLoseContext.Exit:
                    _mainAnalyticsController.SendExitGameEvent(_taskController.CurrentTargets);
                    _norneRioAnalyticsController.SendEndGameExitEvent();
                    break;

                case LevelLoseContext.Bird:
                    _norneRioAnalyticsController.SendEndGameLoseLostTargetBirdEvent();
                    break;

                case LevelLoseContext.Cats:
                    _norneRioAnalyticsController.SendEndGameLoseFieldCapturedYetisEvent();
                    break;

                case LevelLoseContext.Dragon:
                    _norneRioAnalyticsController.SendEndGameLoseFieldCapturedSnake();
                    break;

                case LevelLoseContext.Petard:
                    _norneRioAnalyticsController.SendEndGameLoseLostTargetPetardEvent();
                    break;

                case LevelLoseContext.Sands:
                    _norneRioAnalyticsController.SendEndGameLoseFieldCapturedQuickSandEvent();
                    break;
            }
        }
    }
}
