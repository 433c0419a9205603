/*
 * When a StoneEaterShowedTask arrives, finds the task whose OriginalKey equals the event key and
 * turns off its unknown mode.
 */
using System.Linq;
using Game_Legacy.Mechanics.Events.StoneEater;
using Game_Legacy.Tasks;

namespace Game_Legacy.Mechanics.EventHandlers.StoneEater
{
    public class ShowTask : IEventHandler<StoneEaterShowedTask>
    {
        private readonly ITasksManager _tasksManager;
        
        public ShowTask(
            ITasksManager tasksManager)
        {
            _tasksManager = tasksManager;
        }

        public void Handle(StoneEaterShowedTask eventMessage)
        {
            // First throws if no task has this key, and it changes only the first task that does.
            var currentTask = _tasksManager.Tasks.First(t => t.OriginalKey == eventMessage.Key);
            currentTask.IsUnknownMode = false;
        }
    }
}
