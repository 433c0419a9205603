/*
 * Event for an item taking damage. IsDestroyed marks a destroying hit, the only case
 * PlaySoundForSuperItemDestroy acts on, and ReleaseDelay defaults to zero.
 */
namespace Game.Field.Events
{
    public class ItemDamagedEvent
    {
        public ItemDamagedEvent(BaseItem item, bool isDestroyed, float releaseDelay = 0)
        {
            Item = item;
            IsDestroyed = isDestroyed;
            ReleaseDelay = releaseDelay;
        }
        
        public BaseItem Item { get; private set; }
        public bool IsDestroyed { get; private set; }
        public float ReleaseDelay { get; private set; }
    }
}
