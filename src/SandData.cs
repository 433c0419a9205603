/*
 * Item data marking sand on a cell; only its ItemType is set.
 */
using Game;
public class SandData : BaseItemData
{
    public SandData()
    {
        ItemType = ItemType.Sand;
    }
}
