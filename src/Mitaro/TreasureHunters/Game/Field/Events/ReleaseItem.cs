/*
 * Asks ReleaseItemHandler to take the item off the field, then pool it after ReleaseDelay seconds,
 * which is zero by default.
 */
namespace Mitaro.TreasureHunters.Game.Field.Events
{
    public class ReleaseItem
    {
        public ReleaseItem(BaseItem item, float releaseDelay = 0)
        {
            Item = item;
            ReleaseDelay = releaseDelay;
        }
        
        public BaseItem Item { get; private set; }
        public float ReleaseDelay { get; private set; }
    }
}
