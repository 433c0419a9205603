/*
 * Plays the intro animation of a match-3 level and keeps player controls locked until it ends.
 * Initialization adds a lock source and subscribes to the scene-ready signal. When that signal
 * fires, every cell is hidden and the tasks window is opened and awaited. The field is then
 * revealed cell by cell in one of four randomly chosen patterns, and the daily moves reward runs.
 * Only after that is the lock removed and SceneHasBeenAnimated fired. Each revealed cell staggers
 * its scale, substrates, item and blockers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Match3;
using Match3.ControlsLocking;
using Match3.DailyMovesRewarding;
using Match3.Fields;
using Match3.Fields.Cells;
using Scenes.Signals;
using Match3.Random;
using Scenes.Match3.Fields;
using UnityEngine;
using Utils.Extensions.Coroutines;
using Utils.Extensions.Lists;
using Windows;
using Windows.Match3Tasks;
using Zenject;


namespace Scenes.Match3.Match3Animation
{
    public class Match3Animator : IInitializable, IDisposable
    {
        private readonly Field _field;

        private readonly DailyMovesRewarder _dailyMovesRewarder;

        private readonly SceneHasBeenAnimated _sceneHasBeenAnimated;
        private SceneReadyToShow _sceneReadyToShow;


        public Match3Animator(Field field, SceneHasBeenAnimated sceneHasBeenAnimated, DailyMovesRewarder dailyMovesRewarder, SceneReadyToShow sceneReadyToShow)
        {
            _field = field;
            _sceneHasBeenAnimated = sceneHasBeenAnimated;
            _dailyMovesRewarder = dailyMovesRewarder;
            _sceneReadyToShow = sceneReadyToShow;
        }


        public void Initialize()
        {
            // The lock is taken here, before the scene-ready signal, so input is blocked from the
            // start until CoShowScene releases it.
            ControlsLocker.AddLockSource(ControlsLockSource.SceneAnimation);

            _sceneReadyToShow += OnSceneReadyToShow;
        }

        public void Dispose()
        {
            _sceneReadyToShow -= OnSceneReadyToShow;
        }

        private void OnSceneReadyToShow()
        {
            HideItems();
            // Cells are hidden synchronously before the coroutine starts, so none is visible
            // during its first 0.3 second wait.
            CoroutineExtensions.Execute(CoShowScene(), ExecutingSpace.Local);
        }

        private void HideItems()
        {
            foreach (Cell cell in _field.Cells)
            {
                // Zero scale is the starting point for the DOScale tween in ShowCell.
                cell.transform.localScale = Vector3.zero;
                cell.SetActive(false);
            }
        }

        private IEnumerator CoShowScene()
        {
            yield return new WaitForSeconds(0.3f);

            var match3Params = ScenesManager.GetSceneParams<Match3Params>(SceneId.Match3);
            bool isTasksWindowDone = false;
            // The callback given to the window sets the local flag, and the loop below polls that
            // flag once per frame.
            WindowsManager.OpenWindow(WindowId.Match3Tasks, new Match3TasksWindowParams(match3Params.LevelModel, () => { isTasksWindowDone = true; }));
            
            while (!isTasksWindowDone)
            {
                yield return new WaitForEndOfFrame();
            }
            // The field reveal is started without being awaited, so the 0.7 second wait overlaps
            // it. The reward coroutine below is awaited instead.
            CoroutineExtensions.Execute(CoShowField(), ExecutingSpace.Local);

            yield return new WaitForSeconds(0.7f);
            yield return CoroutineExtensions.Execute(_dailyMovesRewarder.CoGiveReward(), ExecutingSpace.Local);
            
            // The lock is removed only after the reward finishes, so input stays locked through
            // the tasks window, the start of the reveal and the reward.
            ControlsLocker.RemoveLockSource(ControlsLockSource.SceneAnimation);

            _sceneHasBeenAnimated.Fire();
        }

        private IEnumerator CoShowField()
        {
            yield return new WaitForSeconds(0.1f);

            // Casts a random index, taken over the enum's value count, to a pattern. This maps
            // indexes to patterns only if the enum values run consecutively from zero.
            var fieldAppearanceType = (FieldAnimationId) Match3Random.Range(0, System.Enum.GetValues(typeof(FieldAnimationId)).Length);
            int counter = 0;
            switch (fieldAppearanceType)
            {
                case FieldAnimationId.Vertical:
                    for (int row = 0; row < _field.RowsCount; row++)
                    {
                        for (int column = 0; column < _field.ColumnsCount; column++)
                        {
                            // Each cell waits 0.008 s longer than the previous one. On a 9 by 9
                            // field, the last of the 81 cells starts at 80 × 0.008 = 0.64 s.
                            ShowCell(row, column, counter * 0.008f);
                            counter++;
                        }
                    }

                    break;
                case FieldAnimationId.Horizontal:
                    for (int column = 0; column < _field.ColumnsCount; column++)
                    {
                        for (int row = 0; row < _field.RowsCount; row++)
                        {
                            ShowCell(row, column, counter * 0.008f);
                            counter++;
                        }
                    }

                    break;
                case FieldAnimationId.Random:
                    var rndCoordsArray = new List<Coords>();
                    for (int row = 0; row < _field.RowsCount; row++)
                    {
                        for (int column = 0; column < _field.ColumnsCount; column++)
                        {
                            // Coords takes the column first, then the row, just as in the diagonal
                            // branch below.
                            rndCoordsArray.Add(new Coords(column, row));
                        }
                    }

                    rndCoordsArray.Match3RandomShuffle();

                    foreach (Coords coords in rndCoordsArray)
                    {
                        ShowCell(coords.Row, coords.Column, counter * 0.008f);

                        counter++;
                    }

                    break;
                // Groups cells into anti-diagonals, where column plus row is constant, and reveals
                // each group together. Groups are spaced three times as far apart as single cells
                // in the other patterns.
                case FieldAnimationId.Diagonal:
                    var diagonalQueue = new List<List<Coords>>();
                    for (int column = 0; column < _field.ColumnsCount; column++)
                    {
                        diagonalQueue.Add(new List<Coords>());
                        // Starts at the top row of each column and steps down and left. For a 3 by
                        // 3 field, column 2 gives (2,0), (1,1), (0,2) as (column, row).
                        for (int curColumn = column, curRow = 0; curColumn >= 0 && curRow < _field.RowsCount; curColumn--, curRow++)
                        {
                            diagonalQueue[column].Add(new Coords(curColumn, curRow));
                        }
                    }

                    // Covers the remaining diagonals, starting from the last column at each lower
                    // row. A field with C columns and R rows yields C + R − 1 batches, so a 3 by 3
                    // field yields 5.
                    for (int row = 1; row < _field.RowsCount; row++)
                    {
                        diagonalQueue.Add(new List<Coords>());
                        for (int curColumn = _field.ColumnsCount - 1, curRow = row; curRow < _field.RowsCount && curColumn >= 0; curColumn--, curRow++)
                        {
                            diagonalQueue[diagonalQueue.Count - 1].Add(new Coords(curColumn, curRow));
                        }
                    }

                    foreach (var batch in diagonalQueue)
                    {
                        foreach (var c in batch)
                        {
                            // The counter advances per batch, not per cell, so every cell in a
                            // batch shares the delay counter × 0.024 s.
                            ShowCell(c.Row, c.Column, counter * 0.008f * 3f);
                        }

                        counter++;
                    }

                    break;
            }
        }

        private void ShowCell(int row, int column, float delay)
        {
            // Cells is indexed column first, then row.
            Cell cell = _field.Cells[column, row];
            cell.SetActive(true);
            cell.transform.DOScale(1f, 0.2f).SetEase(Ease.OutCirc).SetDelay(delay);

            // Substrates appear only when no hiding blocker covers the cell.
            if (!cell.IsUnderHidingBlocker())
            {
                foreach (var substrate in cell.Substrates.Values)
                {
                    substrate.Appear(delay + 0.15f);
                }
            }

            if (cell.Item != null)
            {
                // Cell parts appear in 0.15 s steps after the cell's own delay: substrates first,
                // then the item, then the blockers at 0.45.
                cell.Item.Appear(delay + 0.3f);
            }

            foreach (var blocker in cell.Blockers)
            {
                blocker.Value.Appear(delay + 0.45000002f);
            }
        }
    }
}
