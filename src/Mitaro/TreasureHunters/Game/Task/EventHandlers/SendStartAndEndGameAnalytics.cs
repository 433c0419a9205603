/*
 * Sends start and end analytics for a game level to two analytics controllers. It reacts to three
 * events: controller initialized (start), user won and user lost. Each report includes the task
 * controller's current targets where the main controller takes them. The scene parameters
 * repository supplies season, level and level type, which are used to pick between a new-game and
 * a replay event.
 */
using Mitaro.TreasureHunters.Analytics.NorneRio;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Game.Task.Events;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Windows.LevelDefeat;
using Zenject;

namespace Mitaro.TreasureHunters.Game.Task.EventHandlers
{
    public class SendStartAndEndGameAnalytics : IEventHandler<TaskControllerInitialized>
        , IEventHandler<UserWonLevel>
        , IEventHandler<UserLostLevel>
    {
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly INorneRioAnalyticsController _norneRioAnalyticsController;
        private readonly ITaskController _taskController;
        private readonly SceneParamsRepository _sceneParamsRepository;
        
        public SendStartAndEndGameAnalytics(
            IMainAnalyticsController mainAnalyticsController,
            INorneRioAnalyticsController norneRioAnalyticsController,
            ITaskController taskController,
            SceneParamsRepository sceneParamsRepository)
        {
            _mainAnalyticsController = mainAnalyticsController;
            _norneRioAnalyticsController = norneRioAnalyticsController;
            _taskController = taskController;
            _sceneParamsRepository = sceneParamsRepository;
        }

        /// <summary>
        /// Requires Game scene params to be present in the repository when this event arrives.
        /// </summary>
        public void Handle(TaskControllerInitialized eventMessage)
        {
            var gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
            int levelTryCount = UserDataHolder.GetLevelTryCount(gameParams.Season, gameParams.Level, gameParams.LevelType);

            // A try count of 1 means the first attempt, which is sent as a new game with the
            // season; any other count is sent as a replay.
            if (levelTryCount == 1)
                _mainAnalyticsController.SendNewGameEvent(gameParams.Season, _taskController.CurrentTargets);
            else
                _mainAnalyticsController.SendReplayGameEvent(_taskController.CurrentTargets);
            // The second controller gets a start event on every try, whether new or replay.
            _norneRioAnalyticsController.SendStartGameEvent();
        }

        public void Handle(UserWonLevel eventMessage)
        {
            _mainAnalyticsController.SendWinGameEvent(_taskController.CurrentTargets);
            _norneRioAnalyticsController.SendEndGameWinEvent();
        }

        /// <summary>
        /// EndMoves and Exit go to both controllers. Bird, Cats, Dragon, Petard and Sands go only
        /// to the second controller. Any other context sends nothing, because the switch has no
        /// default.
        /// </summary>
        public void Handle(UserLostLevel eventMessage)
        {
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
