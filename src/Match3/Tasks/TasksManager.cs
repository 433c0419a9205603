/*
 * Turns signalled items into progress on the level's goals. Initialize subscribes to the item
 * signal, copies the scene's level tasks into the shared tasks model and gives that list to the
 * panel as counters. Each item is matched to a current task by task id and, for some ids, by a
 * subtype. A match with count left is decremented, launches a flying task and plays a sound, and
 * when it reaches zero it fires the completion signal.
 */
using System;
using System.Linq;
using Match3.Items;
using Match3.Items.Properties;
using Match3.Models.Seasons.Levels.Items.Types;
using Match3.Tasks.FlyingTasks;
using Match3.Tasks.Panel;
using Match3.Tasks.Signals;
using Models.Roots.Players.Scenes.Match3;
using Scenes;
using Scenes.Match3.Tasks;
using Scenes.Modules.TasksPanels;
using Sounds;
using Zenject;

namespace Match3.Tasks
{
    using IColorable = global::Match3.Items.Properties.IColorable;

    public class TasksManager : IInitializable, IDisposable
    {
        private readonly TasksPanel                _tasksPanel;
        private readonly TasksModel                _tasksModel;
        private readonly FlyingTasksStarter        _flyingTasksStarter;
        private readonly TaskHasBeenCompleted      _taskHasBeenCompleted;
        /// <summary>
        /// Not readonly because the += and -= in Initialize and Dispose assign the operator's
        /// result back to this field.
        /// </summary>
        private          CheckTaskForItem          _checkTaskForItem;
        private          Match3Params              _match3Params;

        public TasksManager(TasksPanel tasksPanel, TasksModel tasksModel, CheckTaskForItem checkTaskForItem, TaskHasBeenCompleted taskHasBeenCompleted, FlyingTasksStarter flyingTasksStarter)
        {
            _tasksPanel = tasksPanel;
            _tasksModel = tasksModel;
            _checkTaskForItem = checkTaskForItem;
            _taskHasBeenCompleted = taskHasBeenCompleted;
            _flyingTasksStarter = flyingTasksStarter;
        }

        public void Initialize()
        {
            _checkTaskForItem += OnItemTaskStateWasChanged;

            // CurrentTasks is appended to without being cleared, and the panel is set up only
            // after the loop has filled it.
            _match3Params = ScenesManager.GetSceneParams<Match3Params>(SceneId.Match3);
            foreach (var levelTask in _match3Params.LevelModel.Tasks.LevelTasks)
            {
                _tasksModel.CurrentTasks.Add(new CurrentTask(levelTask));
            }
            _tasksPanel.Setup(_tasksModel.CurrentTasks, TaskPanelType.Count);
        }

        public void Dispose()
        {
            _checkTaskForItem -= OnItemTaskStateWasChanged;
        }

        private void OnItemTaskStateWasChanged(IItem item)
        {
            var task = GetTaskForDestroyedItem(item);
            // Items are ignored when there is no matching task, the task is already finished or
            // the task is in unknown mode, so a finished task is not decremented again.
            if (task == null || task.RemainingCount == 0 || task.IsUnknownMode) { return; }
            task.RemainingCount--;
            _flyingTasksStarter.StartFlyingTask(item, task);
            // Example: with 1 remaining, the decrement reaches 0, so the complete sound plays and
            // the signal fires. With 3 remaining, the count drops to 2 and only the collect sound
            // plays. Later items hit the early return, so completion does not fire again.
            var tilesTaskIsCompleted = task.RemainingCount == 0;
            var soundId = tilesTaskIsCompleted ? SoundId.TaskComplete : SoundId.TaskCollect;
            SoundsPlayer.Play(soundId);
            if (tilesTaskIsCompleted) { _taskHasBeenCompleted.Fire(); }
        }

        private CurrentTask GetTaskForDestroyedItem(IItem item)
        {
            // Tasks are searched in CurrentTasks order and the first match wins. Apart from the
            // sand and liana case, a match whose count is already 0 is still returned.
            if (item.TaskId == TaskId.None) { return null; }
            switch (item.TaskId)
            {
                // Colored ids need the item to implement IColorable, because the cast throws
                // otherwise. A task whose SubType is "Any" matches every color: with [Tile Any,
                // Tile Red] in that order, a red tile counts toward the Any task.
                case TaskId.Tile:
                    return _tasksModel.CurrentTasks.Where(t => t.TaskId == TaskId.Tile).FirstOrDefault(t => t.SubType == ((IColorable) item).Color.ToString() || t.SubType == "Any");
                case TaskId.Bomb:
                case TaskId.Owl:
                case TaskId.Spirit:
                case TaskId.Parrot:
                    return _tasksModel.CurrentTasks.Where(t => t.TaskId == item.TaskId).FirstOrDefault(t => t.SubType == ((IColorable)item).Color.ToString() || t.SubType == "Any");
                case TaskId.Cat:
                    // Cat and medallion tasks compare SubType with a value read from the item
                    // model by key instead of with a color.
                    return _tasksModel.CurrentTasks.Where(t => t.TaskId == item.TaskId).FirstOrDefault(t => t.SubType == item.GetItemModel()["CatType"] || t.SubType == "Any");
                case TaskId.Medallion:
                    return _tasksModel.CurrentTasks.Where(t => t.TaskId == item.TaskId).FirstOrDefault(t => t.SubType == item.GetItemModel()["MedallionType"] || t.SubType == "Any");
                case TaskId.Mark:
                case TaskId.DownItem:
                case TaskId.Plate:
                case TaskId.Rune:
                case TaskId.Bug:
                case TaskId.Totem:
                case TaskId.Clover:
                case TaskId.Sphere:
                case TaskId.Dragon:
                case TaskId.Treasure:
                    // These ids carry no subtype, so the first task with the same id is used.
                    return _tasksModel.CurrentTasks.FirstOrDefault(t => t.TaskId == item.TaskId);
                case TaskId.Sand:
                case TaskId.Liana:
                    // Sand and liana share a goal: either item counts toward whichever of the two
                    // unfinished tasks is listed first.
                    return _tasksModel.CurrentTasks.FirstOrDefault(t => (t.TaskId == TaskId.Sand || t.TaskId == TaskId.Liana) && t.RemainingCount > 0);
                default:
                    return null;
            }
        }
    }
}
