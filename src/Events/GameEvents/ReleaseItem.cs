/*
 * Event asking for an item's release: ReleaseItemHandler removes the item from the field at once
 * and returns it to the pool after ReleaseDelay, which is zero by default.
 */
using UnityEngine;
using JetBrains.Annotations;
using Game;

namespace Events.GameEvents
{
    public class ReleaseItem
    {
        public ReleaseItem(BaseItem item, float releaseDelay = 0.0f)
        {
            Item = item;
            ReleaseDelay = releaseDelay;
        }

        public BaseItem Item { get; private set; }

        public float ReleaseDelay { get; private set; }
    }
}
