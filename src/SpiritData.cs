using Game;

/// <summary>
/// Moves comes from the cell's SpiritMoves. Built from "spirit_&lt;colour&gt;" tiles.
/// </summary>
public class SpiritData : ColoredItemData
{
    public int Moves;
    /// <summary>
    /// Counts down from Moves while the spirit is on the field.
    /// </summary>
    public int CurrentMoves;

    public SpiritData(ItemColor color, int moves) : base(color, false)
    {
        ItemType = ItemType.Spirit;
        Moves = moves;
        CurrentMoves = moves;
    }

    /// <summary>
    /// The moves the spirit started with.
    /// </summary>
    public int OriginalMoves
    {
        get { return Moves; }
    }
}
