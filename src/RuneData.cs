/*
 * Item data marking a rune cell; only its ItemType is set.
 */
using Game;
public class RuneData : BaseItemData
{
    public RuneData()
    {
        ItemType = ItemType.Rune;
    }
}
