/*
 * Event carrying the selectable item that was clicked.
 */
using JetBrains.Annotations;
using Game;

namespace Events.GameEvents
{
    public class SelectableItemClick
    {
        public SelectableItemClick(BaseItem item)
        {
            Item = item;
        }

        public BaseItem Item { get; private set; }
    }
}
