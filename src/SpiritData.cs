/// <summary>
/// Moves comes from the cell's SpiritMoves. Built from "spirit_&lt;colour&gt;" tiles.
/// </summary>
public class SpiritData : ColoredItemData
{
    public int Moves;

    public SpiritData(ItemColor color, int moves) : base(color, false)
    {
        ItemType = ItemType.Spirit;
        Moves = moves;
    }
}
