/*
 * Dragon edits are not applied to the cell here. Left click publishes a DragonDrawing event for a
 * cell without a dragon, right click publishes DragonRemoving for a cell with one, and subscribers
 * to those events make the actual change. Each publish marks the field as changed.
 */
using LevelEditor.Drawing.Events;
using LevelEditor.FieldArea;
using LevelEditor.Tools;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using DrareRen.Match3;

namespace LevelEditor.Drawing
{
    public class DragonDrawer : BaseDrawer
    {
        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, EdgeType edgeType, Cell cell, Tool tool)
        {
            switch (mouseButtonType)
            {
                case MouseButtonType.Left:
                    Left(cell);
                    break;
                case MouseButtonType.Right:
                    Right(cell);
                    break;
            }

            return _isUserChangedField;
        }

        private void Left(Cell cell)
        {
            // A dragon already on the cell makes left click a no-op; unlike the other drawers,
            // there is no hole check.
            Item itemOnCell = cell.GetItem(ItemId.Dragon);
            if (itemOnCell != null)
            {
                return;
            }

            EventPublisher.Publish(new DragonDrawing(cell));
            _isUserChangedField = true;
        }

        private void Right(Cell cell)
        {
            Item itemOnCell = cell.GetItem(ItemId.Dragon);
            if (itemOnCell == null)
            {
                return;
            }

            // The flag is raised as soon as the event is published, without any result from its
            // handlers.
            EventPublisher.Publish(new DragonRemoving(cell));
            _isUserChangedField = true;
        }
    }
}
