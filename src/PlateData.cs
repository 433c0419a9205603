/*
 * Item data for a plate, tagged Plate, with the level number read from the cell.
 */
using Game;
public class PlateData : BaseItemData
{
    public int Level;

    public PlateData(int level)
    {
        ItemType = ItemType.Plate;
        Level = level;
    }
}
