/*
 * Maintains one task panel per level task in display order. It keeps positions, the add button,
 * the background and the tab order in step with that list. A level change destroys every panel and
 * rebuilds them from LevelManager.Level. Adding through the task selecting window, removing,
 * reordering, and editing counts or near values all fire the tasks-changed signal, which
 * StarsPanel uses to recompute the first star. The stone eater added and removed signals switch
 * unknown mode on every shown task and on tasks added later.
 */
using System.Collections.Generic;
using System.Linq;
using LevelEditor.Signals;
using LevelEditor.UIElements;
using LevelEditor.Windows;
using LevelEditor.Windows.TaskSelecting;
using Match3.Models.Seasons.Levels.Tasks;
using UnityEngine;
using Utils.Extensions;
using Zenject;

namespace LevelEditor
{
    public class TasksPanel : MonoBehaviour
    {
        private const string TAB_JUMPER_GROUP_ID = "TasksPanel";
        
        [Inject] private LevelChangedSignal _levelChangedSignal;
        [Inject] private readonly UserChangedFieldSignal _userChangedFieldTrigger;
        [Inject] private readonly WindowsManager _windowsManager;
        [Inject] private readonly TasksChangedSignal _tasksChangedTrigger;
        [Inject] private readonly IInstantiator _instantiator;
        [Inject] private readonly TabJumper _tabJumper;
        [Inject] private StoneEaterAddedSignal _stoneEaterAddedSignal;
        [Inject] private StoneEaterRemovedSignal _stoneEaterRemovedSignal;

        [SerializeField] private GameObject _addButton;
        [SerializeField] private GameObject _taskPanelPrefab;
        [SerializeField] private GameObject _taskPanelsParent;
        [SerializeField] private tk2dSlicedSprite _background;
        [SerializeField] private LayoutContainer _container;
        /// <summary>
        /// The order of this list is the task order; Tasks, positions, tab order and reorder
        /// indexes are all taken from it.
        /// </summary>
        private List<TaskPanel> _taskPanels = new List<TaskPanel>();
        
        
        /// <summary>
        /// Built fresh on each read from the panels' tasks, so reordering panels reorders the
        /// returned tasks.
        /// </summary>
        public List<LevelTask> Tasks 
        { 
            get
            {
                List<LevelTask> result = new List<LevelTask>();
                _taskPanels.ForEach(t => result.Add(t.Task));
                return result;
            }
        }

        public bool IsUnknownMode { get; private set; }

        public void SetUnknownMode(bool value)
        {
            _taskPanels.ForEach(t => t.Task.IsUnknownMode = value);
        }

        private void Awake()
        {
            _levelChangedSignal += UpdateTasksWhenLevelChanged;
            _stoneEaterAddedSignal += OnStoneEaterAdded;
            _stoneEaterRemovedSignal += OnStoneEaterRemoved;
        }

        private void OnDestroy()
        {
            _levelChangedSignal -= UpdateTasksWhenLevelChanged;
            _stoneEaterAddedSignal -= OnStoneEaterAdded;
            _stoneEaterRemovedSignal -= OnStoneEaterRemoved;
        }

        private void OnStoneEaterAdded()
        {
            SwitchUnknownMode(true); 
        }
        
        private void OnStoneEaterRemoved()
        {
            SwitchUnknownMode(false);
        }

        private void SwitchUnknownMode(bool value)
        {
            IsUnknownMode = value;
            _taskPanels.ForEach(t => t.Task.IsUnknownMode = value);
        }

        private void UpdateTasksWhenLevelChanged()
        {
            // Always removes the first panel. DestroyTaskPanel finds it again by task id and
            // subtype, which matches index 0 first, so the loop ends once the list is empty.
            while (_taskPanels.Count > 0)
            {
                DestroyTaskPanel(_taskPanels[0].Task);
            }
            
            List<LevelTask> levelTasks = LevelManager.Level.Tasks.LevelTasks;

            foreach (LevelTask task in levelTasks)
            {
                AddTask(task, false);
            }
            UpdateAddButton();
            UpdateBackground();
        }

        private void UpdateBackground()
        {
            _container.ResizeToContent();
            // The background is the container size plus 25 units in both width and height, placed
            // at the container's position.
            _background.dimensions = new UnityEngine.Vector2(_container.XLength + 25f, _container.YLength + 25f);
            _background.transform.position = _container.transform.position;
        }

        private void UpdateTasksPositions()
        {
            for (int i = 0; i < _taskPanels.Count; ++i)
            {
                // Panels are stacked 70 units apart going down, so the third panel sits at -140.
                _taskPanels[i].transform.SetLocalY(i * -70);
            }

            RegisterGroupForTabJumper();
        }

        private void RegisterGroupForTabJumper()
        {
            // The group holds the count and near inputs of each panel in list order, so tabbing
            // follows the current task order. It is registered again under the same id after every
            // reposition.
            List<UIElements.IntField> fields = new List<UIElements.IntField>();
            _taskPanels.ForEach(t =>
            {
                fields.Add(t.CountField);
                fields.Add(t.NearlyField);
            });
            TabJumper.FieldsGroup group = new TabJumper.FieldsGroup(TAB_JUMPER_GROUP_ID, fields);
            _tabJumper.RegisterGroup(group);
        }

        private void AddTask(LevelTask task, bool isNewTask)
        {
            // A new task takes the panel's current unknown mode, so it matches the tasks already
            // shown.
            task.IsUnknownMode = IsUnknownMode;
            TaskPanel newPanel = CreateTaskPanel();
            // CreateTaskPanel has already appended the new panel, so Count - 1 is its index and
            // Count is the new total. With two existing tasks, the new one gets index 2 of 3.
            newPanel.Initialize(_taskPanels.Count - 1, _taskPanels.Count, task,
                OnCountValueChanged, OnNearlyValueChanged, OnRemoved, isNewTask, OnUpButtonClicked, OnDownButtonClicked);
            UpdateTasksPositions();
            UpdateAddButton();
            UpdateBackground();
            UpdateTasksIndexes();
        }

        private void UpdateTasksIndexes()
        {
            for (int i = 0; i < _taskPanels.Count; i++)
            {
                _taskPanels[i].UpdateIndexes(i, _taskPanels.Count);
            }
        }

        private void OnUpButtonClicked(int index)
        {
            // The up button is hidden at index 0, so index - 1 stays in range. The down handler
            // relies on the last panel hiding its down button in the same way.
            TaskPanel temp = _taskPanels[index];
            _taskPanels[index] = _taskPanels[index - 1];
            _taskPanels[index - 1] = temp;
            UpdateTasksPositions();
            UpdateTasksIndexes();
            _tasksChangedTrigger.Fire();
        }
        
        private void OnDownButtonClicked(int index)
        {
            TaskPanel temp = _taskPanels[index];
            _taskPanels[index] = _taskPanels[index + 1];
            _taskPanels[index + 1] = temp;
            UpdateTasksPositions();
            UpdateTasksIndexes();
            _tasksChangedTrigger.Fire();
        }

        private void OnCountValueChanged(LevelTask task, int value)
        {
            UpdateTasksPositions();
            _tasksChangedTrigger.Fire();
        }

        private void OnNearlyValueChanged(LevelTask task, int value)
        {
            _tasksChangedTrigger.Fire();
        }

        private void OnRemoved(LevelTask task)
        {
            // DestroyTaskPanel already repositions the panels and updates the add button. The
            // background and reorder indexes are then refreshed for the shorter list.
            DestroyTaskPanel(task);
            _tasksChangedTrigger.Fire();
            UpdateBackground();
            UpdateTasksIndexes();
        }

        private void OnAddButtonClick()
        {
            _windowsManager.OpenWindow(WindowType.TaskSelecting, new TaskSelectingWindowParams(OnNewTaskSelected));
        }

        private void OnNewTaskSelected(LevelTask task)
        {
            AddTask(task, true);
            _tasksChangedTrigger.Fire();
        }

        private TaskPanel CreateTaskPanel()
        {
            GameObject newPanelObject = _instantiator.InstantiatePrefab(_taskPanelPrefab);
            newPanelObject.transform.parent = _taskPanelsParent.transform;
            newPanelObject.transform.localPosition = UnityEngine.Vector3.zero;

            TaskPanel newPanel = newPanelObject.GetComponent<TaskPanel>();
            _taskPanels.Add(newPanel);
            return newPanel;
        }

        private void DestroyTaskPanel(LevelTask task)
        {
            TaskPanel panelToRemove =
                _taskPanels.First(t => t.Task.TaskId == task.TaskId && t.Task.SubType == task.SubType);
            _taskPanels.Remove(panelToRemove);
            Destroy(panelToRemove.gameObject);
            UpdateTasksPositions();
            UpdateAddButton();
        }

        private void UpdateAddButton()
        {
            // At most three tasks can be added. Below that, the add button sits 80 units lower per
            // task, so with two tasks it is at -160.
            bool value = _taskPanels.Count < 3;
            _addButton.SetActive(value);

            if (value)
            {
                _addButton.transform.SetLocalY(_taskPanels.Count * -80);
            }
        }
    }
}
