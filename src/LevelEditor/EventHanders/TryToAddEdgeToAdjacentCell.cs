/*
 * Mirrors an added edge onto the neighbouring cell. When an EdgeAdding event arrives, it finds the
 * cell across the given side; at the border of the field there is none, and nothing happens.
 * Otherwise it adds a copy of the edge on the opposite side of that cell.
 */
using LevelEditor.Events;
using LevelEditor.FieldArea;
using ObjectCopying;
using DrareRen.Match3;

namespace LevelEditor.EventHanders
{
    public class TryToAddEdgeToAdjacentCell : IEventHandler<EdgeAdding>
    {
        private readonly IField _field;

        public TryToAddEdgeToAdjacentCell(IField field)
        {
            _field = field;
        }

        public void Handle(EdgeAdding eventMessage)
        {
            Cell adjacentCell = _field.GetAdjacentCell(eventMessage.Cell, eventMessage.EdgeType);

            if (adjacentCell != null)
            {
                EdgeType adjacentCellEdgeType = eventMessage.EdgeType.GetOppositeEdge();
                // The copy is needed because its EdgeType is rewritten below; this leaves the
                // original cell's model with its own side.
                Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel copyEdgeItemModel =
                    ObjectCopier.Clone(eventMessage.ItemModel);
                copyEdgeItemModel["EdgeType"] = adjacentCellEdgeType.ToString();
                adjacentCell.AddEdge(adjacentCellEdgeType, copyEdgeItemModel, false);
            }
        }
    }
}
