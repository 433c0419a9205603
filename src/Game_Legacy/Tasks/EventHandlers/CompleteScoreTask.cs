/*
 * On each bronze score event, which carries no data, asks the tasks manager to complete the Score
 * task.
 */
using Scenes.Match3.Tasks;
using Game_Legacy.Tasks.Events;

namespace Game_Legacy.Tasks.EventHandlers
{
    public class CompleteScoreTask : IEventHandler<UserGetBronzeScore>
    {
        private readonly ITasksManager _tasksManager;
        
        public CompleteScoreTask(ITasksManager tasksManager)
        {
            _tasksManager = tasksManager;
        }
        
        public void Handle(UserGetBronzeScore eventMessage)
        {
            _tasksManager.CompleteTask(TaskId.Score);
        }
    }
}
