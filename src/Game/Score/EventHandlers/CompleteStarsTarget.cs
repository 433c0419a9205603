/*
 * Completes the Stars task when UserGetThreeStars arrives; ScoreController publishes it on
 * Metaworld levels when the score first reaches gold.
 */
using Game.Task;
using Game.Task.Events;

namespace Game.Score.EventHandlers {
    public class CompleteStarsTarget : IEventHandler<UserGetThreeStars> {
        private readonly ITaskController _taskController;

        public CompleteStarsTarget(ITaskController taskController) {
            _taskController = taskController;
        }

        public void Handle(UserGetThreeStars eventMessage) {
            _taskController.CompleteTask(TaskType.Stars);
        }
    }
}
