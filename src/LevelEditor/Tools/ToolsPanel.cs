/*
 * Holds the single selected tool. Clicking the selected tool deselects it; clicking another tool
 * deselects the old one and selects the new one. Every assignment to SelectedTool fires
 * SelectedToolChangedSignal with the new value, null included.
 */
using Zenject;
using UnityEngine;

namespace LevelEditor.Tools
{
    public class ToolsPanel : MonoBehaviour
    {
        #region Fields

        [Inject] private Signals.ToolClickedSignal _toolClickedSignal;
        [Inject] private readonly Signals.SelectedToolChangedSignal _selectedToolChangedTrigger;

        private Tool _selectedTool;
        public Tool SelectedTool
        {
            get => _selectedTool;
            set
            {
                _selectedTool = value;
                // Fires even when the assigned value equals the current one.
                _selectedToolChangedTrigger.Fire(value);
            }
        }

        #endregion

        private void Awake()
        {
            _toolClickedSignal += OnToolClicked;
        }

        private void OnDestroy()
        {
            _toolClickedSignal -= OnToolClicked;
        }

        private void OnToolClicked(Tool tool)
        {
            if (SelectedTool == tool)
            {
                SelectedTool.Select(false);
                SelectedTool = null;
            }
            else
            {
                // Deselects the old tool before replacing it, so at most one highlight stays
                // visible.
                if (SelectedTool != null) SelectedTool.Select(false);
                SelectedTool = tool;
                SelectedTool.Select(true);
            }
        }
    }
}
