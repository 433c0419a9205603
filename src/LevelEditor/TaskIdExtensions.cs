using Scenes.Match3.Items;
using Scenes.Match3.Tasks;

namespace LevelEditor
{
    /// <summary>
    /// The item kind a level goal counts: the ItemId of the same name as the goal's TaskId, or Empty for a goal that
    /// counts no item (None, Score). The editor's counts of a goal's items start from it.
    /// </summary>
    public static class TaskIdExtensions
    {
        public static ItemId ToItemType(this TaskId taskId)
        {
            ItemId itemId;
            return System.Enum.TryParse(taskId.ToString(), out itemId) ? itemId : ItemId.Empty;
        }
    }
}
