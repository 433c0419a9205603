/*
 * Mirrors an edge removal. When an EdgeRemoving event arrives, the cell across the given side, if
 * one exists, loses its edge on the opposite side. A null neighbour at the border of the field is
 * skipped.
 */
using LevelEditor.Events;
using LevelEditor.FieldArea;
using DrareRen.Match3;

namespace LevelEditor.EventHanders
{
    public class TryToRemoveEdgeFromAdjacentCell : IEventHandler<EdgeRemoving>
    {
        private readonly IField _field;

        public TryToRemoveEdgeFromAdjacentCell(IField field)
        {
            _field = field;
        }

        public void Handle(EdgeRemoving eventMessage)
        {
            Cell adjacentCell = _field.GetAdjacentCell(eventMessage.Cell, eventMessage.EdgeType);

            if (adjacentCell != null) adjacentCell.RemoveEdge(eventMessage.EdgeType.GetOppositeEdge(), false);
        }
    }
}
