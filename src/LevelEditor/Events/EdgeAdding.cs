/*
 * Event data naming the cell, the side and the item model of an edge being added;
 * TryToAddEdgeToAdjacentCell reads all three to mirror the edge.
 */
using LevelEditor.FieldArea;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using DrareRen.Match3;

namespace LevelEditor.Events
{
    public class EdgeAdding : IEvent
    {
        public Cell Cell;
        public EdgeType EdgeType;
        public ItemModel ItemModel;

        public EdgeAdding(Cell cell, EdgeType edgeType, ItemModel itemModel)
        {
            Cell = cell;
            EdgeType = edgeType;
            ItemModel = itemModel;
        }
    }
}
