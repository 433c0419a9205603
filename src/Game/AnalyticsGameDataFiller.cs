/*
 * Fills game values into analytics events when analytics signals ask for them. A data-fill request
 * can set used moves in Value1, the level's move limit in Value2, and a nearness flag for the
 * first three non-star targets in Value3 to Value5. Which of these are set depends on flags in the
 * request parameters. A win request writes the used-moves count into the event label as text. Both
 * signals are subscribed in Initialize and removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Analytics.NorneRio.Signals;
using Game.Generation;
using Game.Moves;
using Game.Task;
using Zenject;

namespace Game
{
    public class AnalyticsGameDataFiller : IInitializable, IDisposable
    {
        private readonly DataFillingFromGameContainerRequiredSignal _dataFillingFromGameContainerRequiredSignal;
        private readonly UsedMovesFillingForWinGameRequiredSignal _usedMovesFillingForWinGameRequiredSignal;
        private readonly FieldGenerator _fieldGenerator;
        private readonly IMovesController _movesController;
        private readonly ITaskController _taskController;

        public AnalyticsGameDataFiller(DataFillingFromGameContainerRequiredSignal dataFillingFromGameContainerRequiredSignal,
            UsedMovesFillingForWinGameRequiredSignal usedMovesFillingForWinGameRequiredSignal,
            FieldGenerator fieldGenerator, IMovesController movesController, ITaskController taskController)
        {
            _dataFillingFromGameContainerRequiredSignal = dataFillingFromGameContainerRequiredSignal;
            _usedMovesFillingForWinGameRequiredSignal = usedMovesFillingForWinGameRequiredSignal;
            _fieldGenerator = fieldGenerator;
            _movesController = movesController;
            _taskController = taskController;
        }

        public void Initialize()
        {
            _dataFillingFromGameContainerRequiredSignal.Event += OnDataFillRequired;
            _usedMovesFillingForWinGameRequiredSignal.Event += OnMovesFillRequired;
        }

        public void Dispose()
        {
            _dataFillingFromGameContainerRequiredSignal.Event -= OnDataFillRequired;
            _usedMovesFillingForWinGameRequiredSignal.Event -= OnMovesFillRequired;
        }

        /// <summary>
        /// Each field is written only when its flag is set. Fields whose flag is not set keep
        /// whatever the event already held.
        /// </summary>
        private void OnDataFillRequired(Analytics.NorneRio.NorneRioAnalyticsEvent @event, Analytics.NorneRio.NorneRioAnalyticsEventFillerParams @params)
        {
            if (@params.FillUsedMoves && _movesController != null)
            {
                @event.Value1 = _movesController.UsedMoves;
            }

            if (@params.FillMovesLimit && _fieldGenerator != null)
            {
                // This is the level task's move count. AdditionalMovesAnimationsController raises
                // it when extra moves are granted.
                @event.Value2 = _fieldGenerator.LevelData.Task.Moves;
            }

            if (@params.FillNearbyValues)
            {
                FillNearbyValues(@event);
            }
        }

        private void OnMovesFillRequired(Analytics.NorneRio.NorneRioAnalyticsEvent @event)
        {
            if (_movesController != null)
            {
                @event.EventLabel = _movesController.UsedMoves.ToString();
            }
        }

        /// <summary>
        /// Writes one code per target slot. The code is 0 when there is no target in that slot, 3
        /// when the target's Nearly is negative, 1 when progress has reached Nearly, and 0
        /// otherwise. Nothing is written unless both the moves controller and the task controller
        /// are present.
        /// </summary>
        private void FillNearbyValues(Analytics.NorneRio.NorneRioAnalyticsEvent @event)
        {
            const int valuesCount = 3;
            
            if (_movesController != null && _taskController != null)
            {
                // Copies are made so that the removal below does not change the lists they come
                // from.
                var realTargets = new List<LevelTarget>(_fieldGenerator.LevelData.Task.Targets);
                var currentTargets = new List<LevelTarget>(_taskController.CurrentTargets);

                // Stars targets are removed from both copies so indices match; the level data keeps
                // its own list.
                realTargets.RemoveAll(t => t.Type == TaskType.Stars);
                currentTargets.RemoveAll(t => t.Type == TaskType.Stars);

                for (var i = 0; i < valuesCount; i++)
                {
                    var nearly = 0;

                    // Slots past the number of non-star targets keep the value 0. realTargets is
                    // indexed at the same position, so it must have at least as many entries as
                    // currentTargets.
                    if (i + 1 <= currentTargets.Count)
                    {
                        var currentTarget = currentTargets[i];
                        var realTarget = realTargets[i];

                        // For example, take the targets [Stars, A with Nearly 5, B with Nearly -1]
                        // and a progress of 7 for slot 0. This gives Value3 = 1, Value4 = 3 and
                        // Value5 = 0.
                        if (realTarget.Nearly < 0)
                        {
                            nearly = 3;
                        }
                        else
                        {
                            var progress = _taskController.CalculateTargetProgress(i);

                            // Progress is looked up by its position i in the list with star
                            // targets removed.
                            nearly = progress >= realTarget.Nearly ? 1 : 0;
                        }
                    }

                    switch (i)
                    {
                        case 0:
                            @event.Value3 = nearly;
                            break;
                        case 1:
                            @event.Value4 = nearly;
                            break;
                        case 2:
                            @event.Value5 = nearly;
                            break;
                    }
                }
            }
        }
    }
}
