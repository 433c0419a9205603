/*
 * Keeps an undo and redo list of level snapshots, with a cursor marking the current one. AddStep
 * runs when the step-required signal fires or when it is called directly. It drops any redo tail,
 * appends a clone of LevelManager.Level and moves the cursor to the end. Undo and Redo move the
 * cursor and put the stored step back onto the live level. Every change raises
 * OnHistoryStateChanged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LevelEditor.Signals;
using Zenject;
using ObjectCopying;
using Match3.Models.Seasons.Levels;


namespace LevelEditor.History
{
    public class HistoryManager : IInitializable, IDisposable
    {
        private List<LevelModel> _steps = new List<LevelModel>();
        /// <summary>
        /// A value of -1 means the list is empty, and a value of 0 points at the first snapshot.
        /// </summary>
        private int _currentIndex = -1;

        private HistoryStepRequiredSignal _historyStepRequiredSignal;

        public HistoryManager(HistoryStepRequiredSignal historyStepRequiredSignal)
        {
            _historyStepRequiredSignal = historyStepRequiredSignal;
        }

        public Action OnHistoryStateChanged;

        /// <summary>
        /// Also true when the list is empty, so Undo does nothing then.
        /// </summary>
        public bool IsFirst => _currentIndex <= 0;

        /// <summary>
        /// With an empty list both sides equal -1, so this is true and Redo does nothing.
        /// </summary>
        public bool IsLast => _currentIndex == _steps.Count - 1;

        public void Initialize()
        {
            _historyStepRequiredSignal += AddStep;
        }

        public void Dispose()
        {
            _historyStepRequiredSignal -= AddStep;
        }

        public void AddStep()
        {
            // With 5 steps and the cursor at 2, this removes 2 entries, steps 3 and 4, so an edit
            // made after undoing discards the redo branch.
            if (!IsLast)
                _steps.RemoveRange(_currentIndex + 1, _steps.Count - (_currentIndex + 1));

            _steps.Add(LevelManager.Level.Clone());
            _currentIndex = _steps.Count - 1;
            
            InvokeOnHistoryStateChanged();
        }

        public void Undo()
        {
            if (IsFirst)
                return;

            _currentIndex--;
            ChangeLevel(_steps[_currentIndex].Clone());

            InvokeOnHistoryStateChanged();
        }

        public void Redo()
        {
            if (IsLast)
                return;

            _currentIndex++;
            ChangeLevel(_steps[_currentIndex].Clone());

            InvokeOnHistoryStateChanged();
        }

        public void ClearHistory()
        {
            _steps.Clear();
            _currentIndex = -1;

            InvokeOnHistoryStateChanged();
        }

        private void InvokeOnHistoryStateChanged()
        {
            OnHistoryStateChanged?.Invoke();
        }

        /// <summary>
        /// Only the row and column counts, moves and rows come from the snapshot. Every other
        /// setting keeps its live value, and assigning Level fires LevelChangedSignal.
        /// </summary>
        private void ChangeLevel(LevelModel level)
        {
            LevelModel model = LevelManager.Level.Clone();
            model.RowsCount = level.RowsCount;
            model.ColumnsCount = level.ColumnsCount;
            model.Moves = level.Moves;
            model.Rows = level.Rows;
            LevelManager.Level = model;
        }
    }
}
