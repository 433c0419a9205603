/*
 * Event reporting damage to an item. IsDestroyed says whether the item was destroyed, which
 * PlaySoundForSuperItemDestroy requires, and ReleaseDelay defaults to zero.
 */
using JetBrains.Annotations;
using Game;

namespace Events.GameEvents
{
    public class ItemDamaged
    {
        public ItemDamaged(BaseItem item, bool isDestroyed, float releaseDelay = 0.0f)
        {
            Item = item;
            ReleaseDelay = releaseDelay;
            IsDestroyed = isDestroyed;
        }

        public BaseItem Item { get; private set; }

        public bool IsDestroyed { get; private set; }

        public float ReleaseDelay { get; private set; }
    }
}
