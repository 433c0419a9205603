/*
 * Drives the stone eater's sequence of targets on levels that contain one. Initialize finds the
 * stone eaters on the field. If any exist, it subscribes to task completion, creates a controller,
 * and sets it up with the task list read from the first stone eater's model. Each completed task
 * that leaves other current tasks open sets NeedToShowNextTask; the next Execute then asks the
 * controller to show the next target and waits for it to finish. Dispose tears the controller down
 * and unsubscribes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JsonObject;
using Match3.FieldGeneration.Signals;
using Match3.Fields;
using Match3.Items.Main.StoneEaters;
using Match3.Models.Seasons.Levels.Rows.Cells.Items.StoneEaters;
using Match3.Tasks.Signals;
using Models.Roots.Players.Scenes.Match3;
using UnityEngine;
using Zenject;

namespace Match3.Mechanics.StoneEaters
{
    public class StoneEaterMechanic : Mechanic
    {
        private readonly Field _field;
        private readonly StoneEatersControllersFactory _stoneEatersControllersFactory;
        private readonly TasksModel _tasksModel;
        private Match3.Tasks.Signals.TaskHasBeenCompleted _taskHasBeenCompleted;

        public StoneEaterMechanic(Field field, StoneEatersControllersFactory stoneEatersControllersFactory,
            TasksModel tasksModel, Match3.Tasks.Signals.TaskHasBeenCompleted taskHasBeenCompleted)
        {
            _field = field;
            _stoneEatersControllersFactory = stoneEatersControllersFactory;
            _tasksModel = tasksModel;
            _taskHasBeenCompleted = taskHasBeenCompleted;
        }

        public StoneEaterController StoneEaterController { get; private set; }
        
        public override MechanicId MechanicId => MechanicId.StoneEater;
        public bool NeedToShowNextTask { get; set; }

        public override IEnumerator Execute(Action onFieldChanged)
        {
            // Without a pending request the mechanic completes immediately and leaves the field as
            // it is.
            if (!NeedToShowNextTask)
            {
                IsCompleted = true;
                yield break;
            }

            var isExecuting = true;
            // The controller signals completion through this callback, and the coroutine polls the
            // flag once per frame.
            StoneEaterController.ShowNextTarget(() => { isExecuting = false; });
            
            while (isExecuting) 
            {
                yield return new WaitForEndOfFrame();
            }

            // Cleared after showing, so one pending request shows at most one new target.
            NeedToShowNextTask = false;
            IsCompleted = true;
        }

        public override void Initialize()
        {
            base.Initialize();
            
            var stoneEaters = _field.GetAllMainItems<StoneEater>(Scenes.Match3.Items.ItemId.StoneEater);

            // With no stone eaters there is no subscription and StoneEaterController stays null,
            // which the Dispose check depends on.
            if (stoneEaters.Count == 0)
            {
                return;
            }

            _taskHasBeenCompleted += OnTaskHasBeenCompleted;
            StoneEaterController = _stoneEatersControllersFactory.Create();

            // Only the first stone eater found supplies the task data: its item model's Data node
            // is parsed into a StoneEaterModel, and a copy of its tasks is passed on.
            var model = new StoneEaterModel(new JSON(stoneEaters[0].GetItemModel()["Data"]));
            var tasks = model.Tasks;
            StoneEaterController.Setup(new List<string>(tasks), stoneEaters[0]);
        }

        public override void Dispose()
        {
            base.Dispose();
            
            // Unity's bool conversion of the controller guards both steps, matching the condition
            // under which Initialize subscribed.
            if (StoneEaterController)
            {
                StoneEaterController.Teardown();
                _taskHasBeenCompleted -= OnTaskHasBeenCompleted;
            }
        }

        private void OnTaskHasBeenCompleted()
        {
            // When the last current task completes the flag stays unset, so no new target is shown
            // once all current tasks are done.
            if (!_tasksModel.AreAllCurrentTasksCompleted())
            {
                NeedToShowNextTask = true;
            }
        }
    }
}
