/*
 * Event carrying an item to check against a task; IsCheckScore defaults to true, so callers opt
 * out by passing false.
 */
using JetBrains.Annotations;
using Game;

namespace Events.GameEvents
{
    public class CheckTask
    {
        public CheckTask(BaseItem item, bool isCheckScore = true)
        {
            Item = item;
            IsCheckScore = isCheckScore;
        }

        public BaseItem Item { get; private set; }
        
        public bool IsCheckScore { get; private set; }
    }
}
