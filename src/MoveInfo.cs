/*
 * Pairs a board item with the positions of a move: a given list, one position or none.
 */
using System.Collections.Generic;
using Game;

public class MoveInfo
{

    public BaseItem Item;

    public List<ItemCoords> Positions = new List<ItemCoords>();

    public MoveInfo(BaseItem item, List<ItemCoords> positions)
    {
        Item = item;
        // Stores the caller's list itself, not a copy.
        Positions = positions;
    }

    public MoveInfo(BaseItem item, ItemCoords position)
    {
        Item = item;
        Positions.Add(position);
    }

    public MoveInfo(BaseItem item)
    {
        Item = item;
    } 
}
