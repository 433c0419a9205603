/*
 * Keeps the undo and redo buttons in step with the history manager and forwards their clicks to
 * it. The buttons are refreshed once in Start and again on each history state change.
 */
using LevelEditor.History;
using LevelEditor.UIElements;
using UnityEngine;
using Zenject;

namespace LevelEditor
{
    public class HistoryPanel : MonoBehaviour
    {
        [Inject] private readonly HistoryManager _historyManager;
        [SerializeField] private Button _undoButton;
        [SerializeField] private Button _redoButton;

        private void Start()
        {
            UpdateButtons();
            _historyManager.OnHistoryStateChanged += UpdateButtons;
        }

        private void OnDestroy()
        {
            _historyManager.OnHistoryStateChanged -= UpdateButtons;
        }

        private void UpdateButtons()
        {
            // Undo is inactive at the first history step and redo at the last, so neither button
            // can step past an end of the history.
            _undoButton.IsActive = !_historyManager.IsFirst;
            _undoButton.SetDirty();
            _redoButton.IsActive = !_historyManager.IsLast;
            _redoButton.SetDirty();
        }

        private void OnUndoButtonClick()
        {
            _historyManager.Undo();
        }

        private void OnRedoButtonClick()
        {
            _historyManager.Redo();
        }
    }
}
