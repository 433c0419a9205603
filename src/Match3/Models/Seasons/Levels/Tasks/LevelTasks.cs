/*
 * Defines LevelTask, a level goal made of a task id and subtype with a target count, a nearly
 * value and an unknown-mode flag, and TasksModel, the list of goals for one level. On reading,
 * TasksModel matches each JSON key against the OriginalKey of a task in the task database. On
 * writing, it looks the OriginalKey up again by task id and subtype. GetSpriteName builds the
 * goal's icon name from the task id and subtype.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Match3.Models.Tasks;
using DrareRen;

namespace Match3.Models.Seasons.Levels.Tasks
{
    [Serializable]
    public class LevelTask : BaseTask
    {
        public int Count;
        public bool IsUnknownMode;
        /// <summary>
        /// This default applies only through the BaseTask constructor; the JSON reader passes -1
        /// when "nearly" is absent.
        /// </summary>
        public float Nearly = 0.8f;

        public LevelTask(Scenes.Match3.Tasks.TaskId taskId, string subType, int count, string originalKey, float nearly,
            bool isUnknownMode = false)
            : base(taskId, subType, originalKey)
        {
            Count = count;
            Nearly = nearly;
            IsUnknownMode = isUnknownMode;
        }

        /// <summary>
        /// Copies only the task's identity; Count stays 0, Nearly stays 0.8 and IsUnknownMode stays
        /// false.
        /// </summary>
        public LevelTask(BaseTask task)
            : base(task.TaskId, task.SubType, task.OriginalKey)
        {
        }

        /// <summary>
        /// The goal's icon: "task_" and the task in snake case, with the subtype after it (e.g. "task_down_item",
        /// "task_tile_red"), as the match's CurrentTask names it; unknown mode is the played task's (Game_Legacy.Task).
        /// </summary>
        public virtual string GetSpriteName()
        {
            return GetSpriteName(TaskId, SubType);
        }

        public static string GetSpriteName(Scenes.Match3.Tasks.TaskId taskId, string subType)
        {
            // The regex inserts an underscore only before a capital that follows a lower-case
            // letter, so a run of capitals is not split: "ABCItem" becomes "task_abcitem".
            var name = "task_" + Regex.Replace(taskId.ToString(), "(?<=[a-z])([A-Z])", "_$1").ToLower();
            return string.IsNullOrEmpty(subType) ? name : name + "_" + subType.ToLower();
        }
    }

    [Serializable]
    public class TasksModel 
    {
        public List<LevelTask> LevelTasks = new List<LevelTask>();

        public void ReadFromJson(JsonObject.JSON jsonObject)
        {
            foreach (var field in jsonObject.fields)
            {
                // Each JSON key must equal the OriginalKey of some database task; keys with no
                // match are logged and skipped.
                BaseTask task = DrareRen.Database.Match3.AllTasks.Tasks.FirstOrDefault(t => t.OriginalKey == field.Key);
                if (task == null)
                {
                    Log.Error("Null task for " + field.Key);
                    continue;
                }

                var data = field.Value as JsonObject.JSON;
                int count = data.ToInt("count");
                // -1 marks a goal whose JSON gave no nearly value, and ToJson later writes that -1
                // back out.
                float nearly = data.fields.ContainsKey("nearly") ? data.ToFloat("nearly") : -1f;

                LevelTasks.Add(new LevelTask(task.TaskId, task.SubType, count, field.Key, nearly));
            }
        }

        public JsonObject.JSON ToJson()
        {
            var json = new JsonObject.JSON();
            foreach (LevelTask task in LevelTasks)
            {
                // First throws InvalidOperationException when no database task has this id and
                // subtype. The key comes from this lookup rather than from the goal's own
                // OriginalKey, so when several tasks share an id and subtype, the first one's key
                // is written.
                string originalKey = DrareRen.Database.Match3.AllTasks.Tasks
                    .First(t => t.TaskId == task.TaskId && t.SubType == task.SubType).OriginalKey;
                var value = new JsonObject.JSON();
                value.fields.Add("count", task.Count);
                value.fields.Add("nearly", task.Nearly);
                    
                json.fields.Add(originalKey,
                    value);
            }
            return json;
        }
    }
}
