/*
 * Event message asking for an item to leave the field. ReleaseItemHandler removes it from the
 * model at once and pools it after ReleaseDelay seconds, which default to zero.
 */
namespace Game.Field.Events
{
    public class ReleaseItem
    {
        public ReleaseItem(BaseItem item, float releaseDelay = 0f)
        {
            Item = item;
            ReleaseDelay = releaseDelay;
        }

        public BaseItem Item { get; private set; }

        public float ReleaseDelay { get; private set; }
    }
}
