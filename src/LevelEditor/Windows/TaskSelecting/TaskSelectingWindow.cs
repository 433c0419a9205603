using System;
using Match3.Models.Seasons.Levels.Tasks;
using Match3.Models.Tasks;
using UnityEngine;
using Zenject;

namespace LevelEditor.Windows.TaskSelecting
{
    /// <summary>
    /// Lists every task of the game's task database as a button, in rows of _columns; a click hands
    /// a new level task of that kind to the caller's callback and closes the window.
    /// </summary>
    public class TaskSelectingWindow : Window
    {
        [Inject]
        private readonly IInstantiator _instantiator;

        [SerializeField]
        private UIElements.Button _taskButtonPrefab;
        [SerializeField]
        private Transform _taskButtonsParent;
        [SerializeField]
        private int _columns = 5;
        [SerializeField]
        private Vector2 _step = new Vector2(120f, -60f);

        private TaskSelectingWindowParams _params;

        public override void Initialize(WindowParams @params = null)
        {
            base.Initialize(@params);

            _params = @params as TaskSelectingWindowParams;

            var tasks = DrareRen.Database.Match3.AllTasks.Tasks;
            for (var i = 0; i < tasks.Count; i++)
            {
                var task = tasks[i];
                var button = _instantiator.InstantiatePrefabForComponent<UIElements.Button>(_taskButtonPrefab.gameObject);
                button.transform.parent = _taskButtonsParent;
                button.transform.localPosition = new Vector3(i % _columns * _step.x, i / _columns * _step.y, 0f);
                button.Title.SetText(task.OriginalKey);
                button.IsActive = true;
                button.SetDirty();
                button.OnClickAction = () => OnTaskButtonClick(task);
            }
        }

        private void OnTaskButtonClick(BaseTask task)
        {
            _params.Callback.Invoke(new LevelTask(task));
            OnCloseButtonClick();
        }
    }

    /// <summary>
    /// Callback receives the task the user picked; closing without a pick calls nothing.
    /// </summary>
    public class TaskSelectingWindowParams : WindowParams
    {
        public Action<LevelTask> Callback;

        public TaskSelectingWindowParams(Action<LevelTask> callback)
        {
            Callback = callback;
        }
    }
}
