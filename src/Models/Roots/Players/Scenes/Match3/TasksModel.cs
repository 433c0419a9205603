// The tasks of the match on screen (no file of the project held it), written from its callers: the tasks manager
// fills CurrentTasks when the level starts; the mechanics and drop generators ask which tasks the level has and
// whether they are done, and a growing target (a liana) adds to what is left of its task. Like ScoreModel, it starts
// empty whenever a Match3 scene loads, so a match holds only its own level's tasks.
using System.Collections.Generic;
using System.Linq;
using global::Match3.Tasks;
using global::Scenes;
using global::Scenes.Match3.Tasks;
using global::Scenes.Signals;
using Zenject;

namespace Models.Roots.Players.Scenes.Match3
{
    public class TasksModel : IInjectable
    {
        public readonly List<CurrentTask> CurrentTasks = new List<CurrentTask>();

        [Inject]
        public void Construct(SceneHasBeenLoaded sceneHasBeenLoaded)
        {
            sceneHasBeenLoaded += sceneId =>
            {
                if (sceneId == SceneId.Match3)
                {
                    CurrentTasks.Clear();
                }
            };
        }

        /// <summary>
        /// Whether the level has a task of this kind; with onlyUncompleted, only a task with something left counts.
        /// </summary>
        public bool IsInCurrentTasks(TaskId taskId, bool onlyUncompleted = false)
        {
            return CurrentTasks.Any(task => task.TaskId == taskId && (!onlyUncompleted || task.RemainingCount > 0));
        }

        /// <summary>
        /// Nothing is left of any task of this kind.
        /// </summary>
        public bool IsCurrentTaskComplete(TaskId taskId)
        {
            return GetCurrentTasks(taskId).All(task => task.RemainingCount <= 0);
        }

        public bool AreAllCurrentTasksCompleted()
        {
            return CurrentTasks.All(task => task.RemainingCount <= 0);
        }

        public CurrentTask GetCurrentTask(TaskId taskId)
        {
            return CurrentTasks.FirstOrDefault(task => task.TaskId == taskId);
        }

        public List<CurrentTask> GetCurrentTasks(TaskId taskId)
        {
            return CurrentTasks.Where(task => task.TaskId == taskId).ToList();
        }

        /// <summary>
        /// Adds to what is left of the (first) task of this kind.
        /// </summary>
        public void AddCurrentTaskCount(TaskId taskId, int count)
        {
            GetCurrentTask(taskId).RemainingCount += count;
        }
    }
}
