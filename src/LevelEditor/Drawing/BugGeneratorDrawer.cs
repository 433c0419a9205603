/*
 * Places bug generators through a settings window and removes them on right click. A left click on
 * a non-hole cell checks that the cell has no generator and no top edge above it in the column. It
 * then opens the bug generation settings window for those coordinates. Only a confirmed window
 * runs the callback, which adds the generator, sets the flag and fires the field-changing signal.
 * That happens after Draw has returned, so the signal, not Draw's result, reports the change.
 */
using System;
using LevelEditor.Events;
using LevelEditor.FieldArea;
using LevelEditor.History;
using LevelEditor.Messages;
using LevelEditor.Tools;
using Match3.Models.Seasons.Levels.Rows.Cells;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemGenerators;
using DrareRen.Match3;
using Scenes.Match3.Fields;
using UnityEngine;
using LevelEditor.Windows;
using Zenject;
using Scenes.Match3.Items;
using Game.Objects;

namespace LevelEditor.Drawing
{
    public class BugGeneratorDrawer : BaseDrawer
	{
        private readonly WindowsManager _windowsManager;
        private readonly CheckFieldChangingSignal _checkFieldChangingTrigger;
        private readonly IField _field;

        public BugGeneratorDrawer(WindowsManager windowsManager, CheckFieldChangingSignal checkFieldChangingTrigger, IField field)
        {
            _windowsManager = windowsManager;
            _checkFieldChangingTrigger = checkFieldChangingTrigger;
            _field = field;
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
            // Enter actions are skipped here, while BugDrawer accepts them, so only other actions
            // open the window.
            if (mouseActionType == MouseActionType.Enter)
            {
                return;
            }

            if (cell.IsHole())
            {
                return;
            }

            if (IsAboveColumnContainsBeam(cell.Coords))
            {
                MessagesManager.ShowError("В столбце сверху есть ребро, через которое механика не сможет пройти", 2f);
                return;
            }
            
            Item bugGeneratorItem = cell.GetItem(ItemId.BugGenerator);
            if (bugGeneratorItem != null)
            {
                return;
            }

            // The callback captures this cell, so a confirmed window adds the generator there; a
            // declined one changes nothing.
            Action<bool> handler = (isConfirmed) =>
            {
                if (isConfirmed)
                {
                    cell.AddItem(new ItemModel(ItemId.BugGenerator));
                    _isUserChangedField = true;
                    _checkFieldChangingTrigger.Fire();
                }
            };

            _windowsManager.OpenWindow(WindowType.BugGenerationSettings, new GenerationSettingsWindowParams(coords, handler));
        }

        private void Right(Cell cell)
        {
            if (cell.ContainsItemType(ItemId.BugGenerator))
            {
                cell.RemoveItem(ItemId.BugGenerator, false, true);
                _isUserChangedField = true;
            }
        }

        /// <summary>
        /// Same upward scan as BugDrawer: from the cell's row up to row 0, true on any top edge.
        /// </summary>
        private bool IsAboveColumnContainsBeam(Coords coords)
        {
            int column = coords.Column;

            for (int row = coords.Row; row >= 0; row--)
            {
                Cell cell = _field.Cells[column, row];
                if (cell.ContainsEdge(EdgeType.Top))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
