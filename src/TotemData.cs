/*
 * Item data marking a totem cell; only its ItemType is set.
 */
using Game;
public class TotemData : BaseItemData
{
    public TotemData()
    {
        ItemType = ItemType.Totem;
    }
}
