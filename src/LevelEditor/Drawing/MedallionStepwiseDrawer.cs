/*
 * Implements a medallion tool that steps through shapes on each left click of a non-hole cell: an
 * empty cell gets Circle, Circle becomes Triangle, Triangle becomes Square, and Square becomes
 * Circle. A right click uses the shared base behaviour.
 */
using LevelEditor.FieldArea;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Main.Medallions;
using DrareRen.Match3;
using Utils.Extensions;

namespace LevelEditor.Drawing
{
    public class MedallionStepwiseDrawer : MedallionBaseDrawer
    {
        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, EdgeType edgeType, Cell cell, Tools.Tool tool)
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
            if (cell.IsHole()) return;
            Item item = cell.GetItem(ItemId.Medallion);
            if (item == null)
            {
                cell.AddItem(new ItemModel(ItemId.Medallion, new ItemModel.Param(MedallionId.Circle)));
            }
            else
            {
                // The stored type is parsed and mapped to the next shape. For example, three
                // clicks on a cell holding Circle give Triangle, then Square, then Circle again.
                switch (item.ItemModel["MedallionType"].ToEnum<MedallionId>())
                {
                    case MedallionId.Circle:
                        cell.AddItem(new ItemModel(ItemId.Medallion, new ItemModel.Param(MedallionId.Triangle)));
                        break;
                    case MedallionId.Square:
                        cell.AddItem(new ItemModel(ItemId.Medallion, new ItemModel.Param(MedallionId.Circle)));
                        break;
                    case MedallionId.Triangle:
                        cell.AddItem(new ItemModel(ItemId.Medallion, new ItemModel.Param(MedallionId.Square)));
                        break;
                }
            }
            // Every left click on a non-hole cell reaches this line and sets the flag.
            _isUserChangedField = true;
        }
    }
}
