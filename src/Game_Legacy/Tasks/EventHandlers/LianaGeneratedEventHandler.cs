/*
 * Adds one to the Liana task's count for each generated-liana event, whatever the event contains.
 */
using Game_Legacy.Mechanics.Events.Liana;
using Scenes.Match3.Tasks;

namespace Game_Legacy.Tasks.EventHandlers
{
    public class LianaGeneratedEventHandler : IEventHandler<LianaGeneratedEvent>
    {
        private readonly ITasksManager _tasksManager;
        
        public LianaGeneratedEventHandler(ITasksManager tasksManager)
        {
            _tasksManager = tasksManager;
        }
        
        public void Handle(LianaGeneratedEvent eventMessage)
        {
            _tasksManager.AddTaskCount(TaskId.Liana, 1);
        }
    }
}
