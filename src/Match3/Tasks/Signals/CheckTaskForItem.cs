using Zenject;
using Match3.Items;

namespace Match3.Tasks.Signals
{
    /// <summary>
    /// Fired with an item that may count toward a level task (destroyed, or turned into what a task counts).
    /// </summary>
    public class CheckTaskForItem : Signal<CheckTaskForItem, IItem>
    {
    }
}
