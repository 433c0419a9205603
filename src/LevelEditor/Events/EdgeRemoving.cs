/*
 * Event data naming the cell and side of an edge being removed, for
 * TryToRemoveEdgeFromAdjacentCell to mirror.
 */
using LevelEditor.FieldArea;
using DrareRen.Match3;

namespace LevelEditor.Events
{
    public class EdgeRemoving : IEvent
    {
        public Cell Cell;
        public EdgeType EdgeType;

        public EdgeRemoving(Cell cell, EdgeType edgeType)
        {
            Cell = cell;
            EdgeType = edgeType;
        }
    }
}
