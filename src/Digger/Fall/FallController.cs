/*
 * Makes fallable objects drop through empty cells below them. Initialize registers the
 * StartFalling handler and subscribes to the stone eater moved signal, so both booster actions and
 * stone eater moves trigger DropItems. Each pass first updates the ground model for every object
 * that should fall, then runs all the fall animations together in a coroutine. The stored callback
 * is invoked once every animation has reported completion, or at once if nothing moves. The
 * callback field and the running count are shared across calls, so a later DropItems replaces the
 * callback of one still in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Digger.Fall.EventHandlers;
using Digger.Signals;
using UnityEngine;
using Zenject;

namespace Digger.Fall
{
    public class FallController : IInitializable, IDisposable
    {
        private readonly GroundModel _groundModel;
        private readonly StoneEaterMovedSignal _stoneEaterCoordsChangedSignal;

        /// <summary>
        /// Counts the fall animations still running. Each one decrements it in its completion
        /// callback.
        /// </summary>
        private int _fallingObjectsCount;
        private Action _onFallFinished;

        public FallController(GroundModel grondModel, StoneEaterMovedSignal stoneEaterCoordsChangedSignal)
        {
            _groundModel = grondModel;
            _stoneEaterCoordsChangedSignal = stoneEaterCoordsChangedSignal;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<StartFalling>();
            _stoneEaterCoordsChangedSignal.Event += OnStoneEaterCoordsChanged;
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<StartFalling>();
            _stoneEaterCoordsChangedSignal.Event -= OnStoneEaterCoordsChanged;
        }

        public void DropItems(Action onFallFinished)
        {
            _onFallFinished = onFallFinished;
            var fallingObjects = GetFallingObjects();
            if (fallingObjects.Count > 0)
            {
                CoroutineExtensions.Execute(StartFalling(fallingObjects));
            }
            else
            {
                InvokeCallback();
            }
        }

        private List<FallData> GetFallingObjects()
        {
            var fallingObjects = new List<FallData>();
            var stoneEater = _groundModel.StoneEater;
			
            for (var i = 0; i < _groundModel.Cells.GetLength(0); i++)
            {
                // Only rows from seven above to eight below the stone eater are scanned, clamped
                // to 0 to 100. For example, row 3 gives rows 0 to 11.
                var startRow = Mathf.Max(0, stoneEater.Coords.Row - 7);
                var finishRow = Mathf.Min(100, stoneEater.Coords.Row + 8);
                // Rows are scanned bottom-up, and the model is moved immediately, so a lower
                // object settles first and an object above then stops on top of it.
                for (var j = finishRow; j >= startRow; j--)
                {
                    var cell = _groundModel.Cells[i, j];
                    // Skips every cell where ContainsNotFallableObject is true, even if that cell
                    // also holds a fallable object.
                    if (cell.ContainsNotFallableObject())
                    {
                        continue;
                    }
                    var fallableObject = cell.GetFallableObject();
                    if (fallableObject == null)
                    {
                        continue;
                    }
                    var newCellCoords = cell.Coords;
                    // Walks down the whole column, beyond the scan window, through consecutive
                    // cells with no objects. For example, an object at row 10 with rows 11 and 12
                    // empty and row 13 occupied lands on row 12.
                    for (var k = j + 1; k < _groundModel.Cells.GetLength(1); k++)
                    {
                        var nextCell = _groundModel.Cells[i, k];
                        if (nextCell.Objects.Count == 0)
                        {
                            newCellCoords = nextCell.Coords;
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (newCellCoords != cell.Coords)
                    {
                        fallingObjects.Add(new FallData(fallableObject, newCellCoords));
                        // The model is moved before any animation starts, so later cells in the
                        // same pass see the object's new position.
                        _groundModel.MoveObject(fallableObject, cell.Coords, newCellCoords);
                    }
                }
            }
            return fallingObjects;
        }

        private IEnumerator StartFalling(List<FallData> fallsData)
        {
            // The count is set before any Fall starts, so completions that fire straight away are
            // still counted down correctly.
            _fallingObjectsCount = fallsData.Count;
            foreach (var fallData in fallsData)
            {
                fallData.Object.Fall(fallData.Coords, () => { _fallingObjectsCount--; });
            }
            
            // Polls once per frame until every fall has reported completion.
            while (_fallingObjectsCount > 0)
            {
                yield return new WaitForEndOfFrame();
            }
            InvokeCallback();
        }

        private void OnStoneEaterCoordsChanged(CellCoords coords)
        {
            // Every stone eater move triggers a fall pass without a callback.
            DropItems(null);
        }

        private void InvokeCallback()
        {
            if (_onFallFinished != null)
            {
                _onFallFinished();
            }
        }
    }

    /// <summary>
    /// Pairs a falling object with the cell coordinates it lands on.
    /// </summary>
    public class FallData
    {
        public ObjectModel Object;
        public CellCoords Coords;

        public FallData(ObjectModel @object, CellCoords coords)
        {
            Object = @object;
            Coords = coords;
        }
    }
}
