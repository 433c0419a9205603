/*
 * Completes the Score task when UserGetBronzeScore arrives; ScoreController publishes that event
 * on MetaworldV2 levels when the score first reaches the bronze threshold.
 */
using Game.Task;
using Game.Task.Events;

namespace Game.Score.EventHandlers {
    public class CompleteScoreTarget : IEventHandler<UserGetBronzeScore> {
        private readonly ITaskController _taskController;

        public CompleteScoreTarget(ITaskController taskController) {
            _taskController = taskController;
        }

        public void Handle(UserGetBronzeScore eventMessage) {
            _taskController.CompleteTask(TaskType.Score);
        }
    }
}
