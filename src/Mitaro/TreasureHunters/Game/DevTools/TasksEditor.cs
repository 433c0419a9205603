/*
 * Dev-tool panel for three task counts. Each integer field accepts 0–200 and starts at 10.
 * Confirming writes the first, second and third field to task indices 0, 1 and 2 of the task
 * controller, in that order.
 */
using Mitaro.TreasureHunters.Game.Task;
using Mitaro.TreasureHunters.Menu.DevTools;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game.DevTools
{
    public class TasksEditor : MonoBehaviour
    {
        [Inject]
        private readonly ITaskController _tasksController;
        
        [SerializeField]
        private IntField _firstTask;
        [SerializeField]
        private IntField _secondTask;
        [SerializeField]
        private IntField _thirdTask;

        private void Start()
        {
            _firstTask.Initialize(0, 200, 10, null);
            _secondTask.Initialize(0, 200, 10, null);
            _thirdTask.Initialize(0, 200, 10, null);
        }

        private void OnConfirmButtonClick()
        {
            _tasksController.SetTaskCount(0, _firstTask.GetValue());
            _tasksController.SetTaskCount(1, _secondTask.GetValue());
            _tasksController.SetTaskCount(2, _thirdTask.GetValue());
        }
    }
}
