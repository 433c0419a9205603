/*
 * Places cat boxes through a settings window and turns them back into tiles on right click. A left
 * click on a non-hole cell without a box opens the cat generation settings window. Its confirm
 * callback adds the box, sets the flag and fires the field-changing signal, because Draw has
 * already returned by then. The class derives from BaseDrawer and has its own right click, not
 * CatBaseDrawer's.
 */
using System;
using LevelEditor.Events;
using LevelEditor.Windows;
using LevelEditor.FieldArea;
using Match3.Models.Seasons.Levels.Rows.Cells;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemGenerators;
using DrareRen.Match3;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Game.Objects;
using Scenes.Match3.Items.Components.Supers;

namespace LevelEditor.Drawing
{
	using ItemColor = global::Scenes.Match3.Items.ItemColor;

	public class CatBoxDrawer : BaseDrawer
	{
        private readonly CheckFieldChangingSignal _checkFieldChangingTrigger;
        private readonly WindowsManager _windowsManager;

        public CatBoxDrawer(CheckFieldChangingSignal checkFieldChangingTrigger, WindowsManager windowsManager)
        {
            _checkFieldChangingTrigger = checkFieldChangingTrigger;
            _windowsManager = windowsManager;
        }
        
        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, EdgeType edgeType, Cell cell, LevelEditor.Tools.Tool tool)
        {
            switch (mouseButtonType)
            {
                case MouseButtonType.Left: Left(cell, coords, mouseActionType); break;
                case MouseButtonType.Right: Right(cell); break;
            }

            return _isUserChangedField;
        }

        private void Left(Cell cell, Coords coords, MouseActionType mouseActionType)
        {
            // Enter actions are ignored, so only other mouse actions open the settings window.
            if (mouseActionType == MouseActionType.Enter)
            {
                return;
            }

            if (cell.IsHole())
            {
                return;
            }

            Item catBoxItem = cell.GetItem(ItemId.CatBox);
            if (catBoxItem != null)
            {   //под курсором коробка, ничего не происходит
                return;
            }

            // A declined window leaves the cell as it was and fires no signal.
            Action<bool> handler = (isConfirmed) =>
            {
                if (isConfirmed)
                {
                    cell.AddItem(new ItemModel(ItemId.CatBox));
                    _isUserChangedField = true;
                    _checkFieldChangingTrigger.Fire();
                }
            };

            _windowsManager.OpenWindow(WindowType.CatGenerationSettings, new GenerationSettingsWindowParams(coords, handler));
        }

        private void Right(Cell cell)
        {
            if (cell.ContainsItemType(ItemId.CatBox))
            {
                cell.RemoveItem(ItemId.CatBox, false, true);
                // The removed box is replaced by a simple tile of any color, so the cell keeps a
                // tile.
                cell.AddItem(new ItemModel(ItemId.Tile, new ItemModel.Param(SuperId.Simple), new ItemModel.Param(ItemColor.Any)));
                _isUserChangedField = true;
            }
        }
    }
}
