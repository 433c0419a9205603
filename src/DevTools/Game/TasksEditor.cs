/*
 * Lets a developer set three task counts: each field is initialized with 0, 200 and 10, and
 * confirming writes the first, second and third values to task indices 0, 1 and 2.
 */
using Game.Task;
using UnityEngine;
using Zenject;

namespace DevTools.Game
{
    public class TasksEditor : MonoBehaviour
    {
        [SerializeField]
        private IntField _firstTask;

        [SerializeField]
        private IntField _secondTask;

        [SerializeField]
        private IntField _thirdTask;

        [Inject]
        private readonly ITaskController _tasksController;

        private void Start()
        {
            _firstTask.Initialize(0, 200, 10);
            _secondTask.Initialize(0, 200, 10);
            _thirdTask.Initialize(0, 200, 10);
        }

        private void OnConfirmButtonClick()
        {
            _tasksController.SetTaskCount(0, _firstTask.GetValue());
            _tasksController.SetTaskCount(1, _secondTask.GetValue());
            _tasksController.SetTaskCount(2, _thirdTask.GetValue());
        }
    }
}
