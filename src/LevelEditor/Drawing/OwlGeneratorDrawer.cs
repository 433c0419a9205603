/*
 * Implements the owl generator tool. A left click on a non-hole cell without a generator opens the
 * generation settings window for the clicked coords. The generator is added only later, when the
 * window's callback reports confirmation. A right click removes an existing generator.
 */
using System;
using LevelEditor.FieldArea;
using LevelEditor.Windows;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using DrareRen.Match3;
using UnityEngine;

namespace LevelEditor.Drawing
{
    public class OwlGeneratorDrawer : BaseDrawer
    {
        private readonly WindowsManager _windowsManager;
        /// <summary>
        /// Fired from the confirmation callback, because that change happens after Draw has already
        /// returned its result.
        /// </summary>
        private readonly CheckFieldChangingSignal _checkFieldChangingTrigger;

        public OwlGeneratorDrawer(WindowsManager windowsManager, CheckFieldChangingSignal checkFieldChangingTrigger)
        {
            _windowsManager = windowsManager;
            _checkFieldChangingTrigger = checkFieldChangingTrigger;
        }
        
        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, EdgeType edgeType,
            Cell cell, Tools.Tool tool)
        {
            switch (mouseButtonType)
            {
                case MouseButtonType.Left:
                    Left(cell, coords, mouseActionType);
                    break;
                case MouseButtonType.Right:
                    Right(cell);
                    break;
            }
            return _isUserChangedField;
        }

        private void Left(Cell cell, Coords coords, MouseActionType mouseActionType)
        {
            // Actions of type Enter never open the window, so only the other action types reach
            // the checks below.
            if(mouseActionType == MouseActionType.Enter) return;
            if (cell.IsHole()) return;
            Item item = cell.GetItem(ItemId.OwlGenerator);
            // A cell that already has a generator opens no window.
            if (item != null) return;
            // The closure captures cell. It runs after Draw has returned, so Draw's result for
            // this click does not include the generator. On confirmation, the callback sets the
            // flag and fires the signal so the change is still noticed.
            Action<bool> callback = delegate(bool isConfirmed)
            {
                if (isConfirmed)
                {
                    cell.AddItem(new ItemModel(ItemId.OwlGenerator));
                    _isUserChangedField = true;
                    _checkFieldChangingTrigger.Fire();
                }
            };
            _windowsManager.OpenWindow(WindowType.OwlGenerationSettings, new GenerationSettingsWindowParams(coords, callback));
        }

        private void Right(Cell cell)
        {
            // Cells without a generator are ignored, and the flag is not set.
            if (cell.ContainsItemType(ItemId.OwlGenerator))
            {
                cell.RemoveItem(ItemId.OwlGenerator);
                _isUserChangedField = true;
            }
        }
    }
}
