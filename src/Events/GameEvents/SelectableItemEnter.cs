/*
 * Event carrying the selectable item that was entered.
 */
using JetBrains.Annotations;
using Game;

namespace Events.GameEvents
{
    public class SelectableItemEnter
    {
        public SelectableItemEnter(BaseItem item)
        {
            Item = item;
        }

        public BaseItem Item { get; private set; }
    }
}
