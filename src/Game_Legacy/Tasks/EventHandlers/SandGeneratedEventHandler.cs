/*
 * Adds one to the Sand task's count for each generated-sand event, whatever the event contains.
 */
using Game_Legacy.Mechanics.Events.Sand;
using Scenes.Match3.Tasks;

namespace Game_Legacy.Tasks.EventHandlers
{
    public class SandGeneratedEventHandler : IEventHandler<SandGeneratedEvent>
    {
        private readonly ITasksManager _tasksManager;
        
        public SandGeneratedEventHandler(ITasksManager tasksManager)
        {
            _tasksManager = tasksManager;
        }
        
        public void Handle(SandGeneratedEvent eventMessage)
        {
            _tasksManager.AddTaskCount(TaskId.Sand, 1);
        }
    }
}
