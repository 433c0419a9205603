/*
 * Reports game start and end to two analytics controllers. When the task controller is
 * initialized, the NorneRio start event is sent. A win sends the current task list to the main
 * controller and a win event to NorneRio. A loss is split twice: the main controller gets an exit
 * or a lose report with the tasks, and NorneRio gets one event chosen by the exact context. Tasks
 * are read from _tasksManager when the event arrives, so the report shows task state at that
 * moment.
 */
using Analytics_Legacy.NorneRio;
using Analytics_Legacy.Main;
using Game_Legacy.Tasks.Events;
using Scenes;
using Scenes.Match3;
using Scenes_Legacy;
using Windows_Legacy.LevelDefeat;

namespace Game_Legacy.Tasks.EventHandlers
{
    [EventHandlerOrder(-10)]
    public class SendStartAndEndGameAnalytics : 
        IEventHandler<TaskControllerInitialized>,
        IEventHandler<UserWonLevel>,
        IEventHandler<UserLostLevel>
    {
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly INorneRioAnalyticsController _norneRioAnalyticsController;
        private readonly ITasksManager _tasksManager;
        
        public SendStartAndEndGameAnalytics(
            IMainAnalyticsController mainAnalyticsController,
            INorneRioAnalyticsController norneRioAnalyticsController,
            ITasksManager tasksManager)
        {
            _mainAnalyticsController = mainAnalyticsController;
            _norneRioAnalyticsController = norneRioAnalyticsController;
            _tasksManager = tasksManager;
        }
        
        public void Handle(TaskControllerInitialized eventMessage)
        {
            GameParams gameParams = SceneParamsHolder.GetParams<GameParams>(SceneId.Match3);

			_norneRioAnalyticsController.SendStartGameEvent();
        }

        public void Handle(UserWonLevel eventMessage)
        {
            _mainAnalyticsController.SendWinGameEvent(_tasksManager.Tasks);
            _norneRioAnalyticsController.SendEndGameWinEvent();
        }
        
        public void Handle(UserLostLevel eventMessage)
        {
            // Only Exit counts as leaving; every other context, including any the switch below
            // lacks, is reported to the main controller as a loss.
            if (eventMessage.Context == LevelLoseContext.Exit)
            {
                _mainAnalyticsController.SendExitGameEvent(_tasksManager.Tasks);
            }
            else
            {
                _mainAnalyticsController.SendLoseGameEvent(_tasksManager.Tasks);
            }

            // A context without a case here sends nothing to NorneRio, although the main
            // controller has already been told.
            switch (eventMessage.Context)
            {
                case LevelLoseContext.EndMoves:
                    _norneRioAnalyticsController.SendEndGameLoseEndMovesEvent();
                    break;
                case LevelLoseContext.Exit:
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
                case LevelLoseContext.OverShuffle:
                    _norneRioAnalyticsController.SendEndGameLoseNoPossibleShuffle();
                    break;
            }
        }
    }
}
