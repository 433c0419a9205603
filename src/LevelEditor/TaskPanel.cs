/*
 * Displays one level task as an icon, a count input and a near-completion percent input, with up
 * and down buttons for reordering. Initialize stores the owner's callbacks and fills the inputs
 * from the task. Later edits are written straight into the task object before the owner is
 * notified. Reorder clicks report the stored index, which the owner must refresh through
 * UpdateIndexes whenever the order changes.
 */
using LevelEditor.UIElements;
using Match3.Models.Seasons.Levels.Tasks;
using UnityEngine;
using Utils.Extensions;

namespace LevelEditor
{
    public class TaskPanel : MonoBehaviour
    {
        [SerializeField] private tk2dSprite _icon;
        [SerializeField] private IntField _countField;
        [SerializeField] private IntField _nearlyField;
        [SerializeField] private Button _upButton;
        [SerializeField] private Button _downButton;

        private System.Action<LevelTask, int> _onCountValueChanged;
        private System.Action<LevelTask, int> _onNearlyValueChanged;
        private System.Action<LevelTask> _onRemoved;
        private LevelTask _task;
        private System.Action<int> _onUpButtonClicked;
        private System.Action<int> _onDownButtonClicked;
        private int _index;

        public LevelTask Task => _task;

        public IntField CountField => _countField;
        public IntField NearlyField => _nearlyField;

        public void Initialize
        (
            int index,
            int tasksCount,
            LevelTask task,
            System.Action<LevelTask, int> onCountValueChanged, 
            System.Action<LevelTask, int> onNearlyValueChanged,
            System.Action<LevelTask> onRemoved,
            bool isNewTask,
            System.Action<int> onUpButtonClicked,
            System.Action<int> onDownButtonClicked
        )
        {
            // The callbacks are stored before the inputs register their handlers, so any edit from
            // then on reaches the owner.
            _onUpButtonClicked = onUpButtonClicked;
            _onDownButtonClicked = onDownButtonClicked;
            _task = task;
            _onCountValueChanged = onCountValueChanged;
            _onNearlyValueChanged = onNearlyValueChanged;
            _onRemoved = onRemoved;

            // Count ranges over 1..999999. The near value is kept in the task as a fraction and
            // shown as a 0..100 percent, so 0.35 is shown as 35.
            _countField.SetMinValue(1)
                .SetMaxValue(999999)
                .SetValueWithoutCallback(task.Count)
                .OnValueChanged(OnCountValueChanged);

            _nearlyField.SetMinValue(0)
                .SetMaxValue(100)
                .SetValueWithoutCallback((task.Nearly * 100f).RoundToInt())
                .OnValueChanged(OnNearlyValueChanged);
            
            string spriteName = task.GetSpriteName();
            _icon.SetSprite(spriteName);
            UpdateIndexes(index, tasksCount);

            // A new task starts with a count computed by TasksCalculator rather than its own
            // count.
            if (isNewTask)
            {
                OnCalculateButtonClick();
            }
        }

        public void UpdateIndexes(int index, int tasksCount)
        {
            // With three tasks, index 0 hides its up button and index 2 hides its down button. A
            // single task hides both, so the owner is never asked to move a task past either end.
            _upButton.gameObject.SetActive(index != 0);
            _downButton.gameObject.SetActive(index != tasksCount - 1);
            _index = index;
        }

        private void OnRemoveButtonClick()
        {
            _onRemoved.Invoke(_task);
        }

        private void OnCountValueChanged(int value)
        {
            _task.Count = value;
            _onCountValueChanged.Invoke(_task, value);
        }

        private void OnNearlyValueChanged(int value)
        {
            // Converts the percent back to a fraction, so 35 becomes 0.35.
            _task.Nearly = value / 100f;
            _onNearlyValueChanged.Invoke(_task, value);
        }

        private void OnUpButtonClick()
        {
            _onUpButtonClicked.Invoke(_index);
        }
        
        private void OnDownButtonClick()
        {
            _onDownButtonClicked.Invoke(_index);
        }

        private void OnCalculateButtonClick()
        {
            _countField.SetValue(TasksCalculator.CalculateCountForTask(Task));
        }
    }
}
