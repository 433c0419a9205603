/*
 * Turns mouse input on the field into drawer calls and batches the resulting edits into one
 * UserChangedFieldSignal per stroke. A click starts a stroke, and each cell event picks the drawer
 * for the selected tool and ORs its result into _isUserChangedField. Mouse-up ends the stroke,
 * clears the visited grid and fires the signal if anything changed. Initialize must run before any
 * input arrives, and Dispose removes every subscription it made. A separate request can force the
 * signal whatever the flag holds.
 */
using System;
using LevelEditor.Drawing.EventHandlers;
using LevelEditor.FieldArea;
using LevelEditor.Signals;
using LevelEditor.Tools;
using LevelEditor.UIElements;
using Scenes.Match3.Fields;
using DrareRen.Match3;
using Zenject;

namespace LevelEditor.Drawing
{
    public class DrawersManager : IInitializable, IDisposable
#pragma warning disable 618
    {
        private CellClickedSignal _cellClickedSignal;
        private readonly ToolsPanel _toolsPanel;
        private readonly IField _field;
        private readonly UserChangedFieldSignal _userChangedFieldTrigger;
        private MouseUpSignal _mouseUpSignal;
        private ParamEditorSelectedSignal _paramEditorSelectedSignal;
        private ParamEditorDeselectedSignal _paramEditorDeselectedSignal;
        private readonly DrawersFactory _drawersFactory;
        private CheckFieldChangingSignal _checkFieldChangingSignal;
        
        /// <summary>
        /// Marks cells already handled in the current stroke, indexed [column, row]. The grid is 9
        /// by 9, so coordinates must stay within 0–8 or indexing throws IndexOutOfRangeException.
        /// </summary>
        private bool[,] _visitedCells = new bool[9, 9];
        
        /// <summary>
        /// Set by a Click and cleared by the next mouse-up; mouse-up only resets stroke state while
        /// this is true.
        /// </summary>
        private bool _isDrawing;
        /// <summary>
        /// Collects drawer results across a stroke, and is cleared only when the change signal
        /// fires.
        /// </summary>
        private bool _isUserChangedField;

        /// <summary>
        /// The int parameter editor currently selected; while it is set, Enter events draw nothing.
        /// </summary>
        private IntField _selectedParamEditorField;

        public DrawersManager(CellClickedSignal cellClickedSignal, ToolsPanel toolsPanel, IField field, UserChangedFieldSignal userChangedFieldTrigger,
            MouseUpSignal mouseUpSignal, ParamEditorSelectedSignal paramEditorSelectedSignal, ParamEditorDeselectedSignal paramEditorDeselectedSignal,
            DrawersFactory drawersFactory, CheckFieldChangingSignal checkFieldChangingSignal)
        {
            _cellClickedSignal = cellClickedSignal;
            _toolsPanel = toolsPanel;
            _field = field;
            _userChangedFieldTrigger = userChangedFieldTrigger;
            _mouseUpSignal = mouseUpSignal;
            _paramEditorSelectedSignal = paramEditorSelectedSignal;
            _paramEditorDeselectedSignal = paramEditorDeselectedSignal;
            _drawersFactory = drawersFactory;
            _checkFieldChangingSignal = checkFieldChangingSignal;
        }
#pragma warning restore 618

        public void Initialize()
        {
            _cellClickedSignal += OnCellClicked;
            _mouseUpSignal += OnMouseUp;
            _paramEditorSelectedSignal += OnParamEditorSelected;
            _paramEditorDeselectedSignal += OnParamEditorDeselected;
            _checkFieldChangingSignal += OnCheckFieldChangingRequested;

            // Registers DrawDragon and RemoveDragon with EventSubscriptions; Dispose removes the
            // same two.
            EventSubscriptions.Add<DrawDragon>();
            EventSubscriptions.Add<RemoveDragon>();
        }

        public void Dispose()
        {
            _cellClickedSignal -= OnCellClicked;
            _mouseUpSignal -= OnMouseUp;
            _paramEditorSelectedSignal -= OnParamEditorSelected;
            _paramEditorDeselectedSignal -= OnParamEditorDeselected;
            _checkFieldChangingSignal -= OnCheckFieldChangingRequested;

            EventSubscriptions.Remove<DrawDragon>();
            EventSubscriptions.Remove<RemoveDragon>();
        }

        private void OnParamEditorSelected(IntField intField)
        {
            _selectedParamEditorField = intField;
        }

        private void OnParamEditorDeselected()
        {
            _selectedParamEditorField = null;
        }

        private void OnMouseUp()
        {
            // A mouse-up outside a stroke is ignored, leaving the visited grid and the flag as
            // they are.
            if (!_isDrawing)
            {
                return;
            }
            
            ResetVisitedCells();

            _isDrawing = false;
            // The signal fires at most once per stroke; for example, a drag over five cells that
            // each change still sends one signal.
            CheckFieldChanging();
        }

        /// <summary>
        /// With isForce the signal fires even when no change was recorded; either way the flag is
        /// cleared after firing.
        /// </summary>
        private void CheckFieldChanging(bool isForce = false)
        {
            if (isForce || _isUserChangedField)
            {
                _userChangedFieldTrigger.Fire(true);
                _isUserChangedField = false;
            }
        }

        private void OnCheckFieldChangingRequested()
        {
            // Requested from outside the stroke cycle, this always fires the signal and clears any
            // pending flag.
            CheckFieldChanging(true);
        }

        /// <summary>
        /// Clears every cell of the grid so the next stroke can draw each cell again.
        /// </summary>
        private void ResetVisitedCells()
        {
            for (int i = 0; i < _visitedCells.GetLength(0); i++)
            {
                for (int j = 0; j < _visitedCells.GetLength(1); j++)
                {
                    _visitedCells[i, j] = false;
                }
            }
        }

        private void OnCellClicked(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, EdgeType edgeType)
        {
            // With no tool selected, clicks and drags are ignored entirely, and nothing is marked
            // visited.
            if (_toolsPanel.SelectedTool == null)
            {
                return;
            }
            
            // While a parameter editor is selected, hover or drag Enter events are skipped, but
            // direct clicks still draw.
            if ((mouseActionType == MouseActionType.Enter) && (_selectedParamEditorField != null))
            {
                return;
            }

            // Only a Click starts a stroke that mouse-up will close; Enter events leave _isDrawing
            // unchanged.
            if (mouseActionType == MouseActionType.Click)
            {
                _isDrawing = true;
            }
            
            Tool currentTool = _toolsPanel.SelectedTool;

            // Tools with CheckVisitedCells draw each cell once per stroke, so dragging back over a
            // cell does nothing. Other tools draw again on every event.
            if (currentTool.CheckVisitedCells && _visitedCells[coords.Column, coords.Row])
            {
                return;
            }

            // The cell is marked visited whether or not the tool checks visits.
            _visitedCells[coords.Column, coords.Row] = true;
            var cell = _field.Cells[coords.Column, coords.Row];
            
            // The factory builds a new drawer on every cell event, picked by the selected tool's
            // ToolType.
            IDrawer drawer = _drawersFactory.GetDrawer(currentTool.ToolType);
            
            // _isUserChangedField выставится в true только если метод вернёт true хотя бы один раз, но не выставится после этого в false
            _isUserChangedField |= drawer.Draw(mouseButtonType, mouseActionType, coords, edgeType, cell, currentTool);
        }
    }
}
