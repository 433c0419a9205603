/*
 * Item data for a medallion cell, tagged as ItemType.Medallion and carrying its MedallionType.
 */
using Game;
public class MedallionData : BaseItemData
{
    public MedallionType MedallionType;

    public MedallionData(MedallionType medallionType)
    {
        ItemType = ItemType.Medallion;

        MedallionType = medallionType;
    }
}
