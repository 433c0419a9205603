/*
 * Shows or hides a group of extra tools and keeps at most one group open. Showing fires
 * SubToolsOpenedSignal, which makes every other visible group hide itself. A ToolClickedSignal for
 * a tool outside the group also hides it. Hiding clears the panel's selection when the selected
 * tool belongs to this group.
 */
using System.Collections.Generic;
using Utils.Signals;
using Zenject;
using UnityEngine;

namespace LevelEditor.Tools
{
    public class SubTools : MonoBehaviour
    {
        #region Fields

        [Inject] private readonly ToolsPanel _toolsPanel;
        [Inject] private Signals.ToolClickedSignal _toolClickedSignal;
        [Inject] private readonly Signals.SubToolsOpenedSignal _subToolsOpenedTrigger;
        [Inject] private Signals.SubToolsOpenedSignal _subToolsOpenedSignal;

        public bool IsVisible { get; private set; }

        [SerializeField] private List<Tool> _subTools = new List<Tool>();

        #endregion


        public void Show(bool value)
        {
            // A call with the current state does nothing, so no extra open signal fires.
            if (IsVisible == value) return;

            IsVisible = value;

            gameObject.SetActive(value);

            if (!value)
            {
                // Assigning null to SelectedTool fires SelectedToolChangedSignal, which, for
                // example, makes the field cleaner hide its content.
                if (_toolsPanel.SelectedTool != null && _subTools.Contains(_toolsPanel.SelectedTool))
                {
                    _toolsPanel.SelectedTool.Select(false);
                    _toolsPanel.SelectedTool = null;
                }
            }
            else
            {
                _subToolsOpenedTrigger.Fire(this);
            }
        }

        private void Awake()
        {
            _toolClickedSignal += OnToolClicked;
            _subToolsOpenedSignal += OnSubToolsOpened;
        }

        private void OnDestroy()
        {
            _toolClickedSignal -= OnToolClicked;
            _subToolsOpenedSignal -= OnSubToolsOpened;
        }

        private void OnToolClicked(Tool tool)
        {
            // Clicks on this group's own tools keep it open.
            if (!_subTools.Contains(tool) && IsVisible) Show(false);
        }

        private void OnSubToolsOpened(SubTools subTools)
        {
            if (subTools != this && IsVisible) Show(false);
        }
    }
}
