/*
 * Item data marking a rounded hole cell; only its ItemType is set.
 */
using Game;
public class RoundedHoleData : BaseItemData
{
    public RoundedHoleData()
    {
        ItemType = ItemType.RoundedHole;
    }
}
