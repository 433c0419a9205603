/*
 * Published by FieldController.Swap before the animation starts, carrying the two items in the
 * order Swap received them.
 */
namespace Mitaro.TreasureHunters.Game.Field.Events
{
    public class ItemsSwapped
    {
        public ItemsSwapped(BaseItem firstItem, BaseItem secondItem)
        {
            FirstItem = firstItem;
            SecondItem = secondItem;
        }
        
        public BaseItem FirstItem { get; private set; }
        public BaseItem SecondItem { get; private set; }
    }
}
