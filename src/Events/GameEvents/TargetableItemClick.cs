/*
 * Event carrying the clicked targetable item for SelectTargetableItemWhenClicked.
 */
using JetBrains.Annotations;
using Game;

namespace Events.GameEvents
{
    public class TargetableItemClick
    {
        public TargetableItemClick(BaseItem item)
        {
            Item = item;
        }

        public BaseItem Item { get; private set; }
    }
}
