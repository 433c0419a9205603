/*
 * Implements the medallion tool whose shape comes from the tool's SubType. A left click places
 * that medallion on a non-hole cell, and a right click uses the shared base behaviour. The flag is
 * set only when a medallion model is added.
 */
using LevelEditor.FieldArea;
using LevelEditor.Tools;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Main.Medallions;
using DrareRen.Match3;
using Utils.Extensions;

namespace LevelEditor.Drawing
{
    public class MedallionDrawer : MedallionBaseDrawer
    {
        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, EdgeType edgeType, Cell cell, Tool tool)
        {
            switch (mouseButtonType)
            {
                case MouseButtonType.Left:
                    Left(cell, tool);
                    break;
                case MouseButtonType.Right:
                    Right(cell);
                    break;
            }
            return _isUserChangedField;
        }

        private void Left(Cell cell, Tool tool)
        {
            if (cell.IsHole()) return;
            Item item = cell.GetItem(ItemId.Medallion);
            if (item == null)
            {
                // SubType is parsed as the name of a MedallionId.
                cell.AddItem(new ItemModel(ItemId.Medallion, new ItemModel.Param(tool.SubType.ToEnum<MedallionId>())));
            }
            else
            {
                // The stored MedallionType string is compared with SubType. If they are equal, the
                // chosen medallion is already there, so nothing is added and the flag is not set.
                if(item.ItemModel["MedallionType"] == tool.SubType) return;
                cell.AddItem(new ItemModel(ItemId.Medallion, new ItemModel.Param(tool.SubType.ToEnum<MedallionId>())));
            }
            _isUserChangedField = true;
        }
    }
}
