/*
 * Runs the bomb step of a turn as a coroutine. It ticks down the timer of every bomb that is not
 * under a hiding blocker and has the default super type. If any of those reach zero, it opens the
 * clear-field window and waits for the answer. The window reports back through
 * OnClearFieldWindowClosed, which writes the shared _result field that the wait loop polls each
 * frame. A cancel pushes up the timers of all gathered bombs by three, and a declined purchase
 * ends the level as lost.
 */
namespace Mitaro.TreasureHunters.Game.Mechanics
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Mitaro.TreasureHunters.Game.Field;
    using Mitaro.TreasureHunters.Game.Task;
    using Mitaro.TreasureHunters.Windows;
    using Mitaro.TreasureHunters.Windows.ClearField;
    using Mitaro.TreasureHunters.Windows.LevelDefeat;


    public class BombMechanic : BaseMechanic
    {
        private readonly IFieldModel _fieldModel;
        private readonly IWindowsController _windowsController;
        private readonly ITaskController _taskController;

        /// <summary>
        /// Set back to None before each window opening, so the poll loop waits for a fresh answer
        /// instead of reusing the previous turn's result.
        /// </summary>
        private ClearFieldResult _result = ClearFieldResult.None;

        public BombMechanic(IFieldModel fieldModel, IWindowsController windowsController, ITaskController taskController)
        {
            _fieldModel = fieldModel;
            _windowsController = windowsController;
            _taskController = taskController;
        }

        public override MechanicType MechanicType => MechanicType.Bomb;

        public override IEnumerator Execute()
        {
            List<Bomb> bombs = GetAllNoBlockedBombs();
            if (bombs.Count > 0)
            {
                bombs.ForEach(b => b.DecreaseTimer());
                yield return new WaitForSeconds(0.3f);
            }

            // Only bombs ticked in this call are checked, so a bomb left out by the filter never
            // opens the window, even if its timer is zero.
            List<Bomb> bombsWithZeroTimer = bombs.FindAll(c => c.Timer == 0);
            if (bombsWithZeroTimer.Count == 0)
            {
                IsCompleted = true;
                yield break;
            }

            _result = ClearFieldResult.None;
            _windowsController.OpenWindow(WindowType.ClearField,
                new ClearFieldWindowParams(ClearFieldType.Bombs, OnClearFieldWindowClosed));

            while (_result == ClearFieldResult.None)
                yield return new WaitForEndOfFrame();

            // Any result other than the two handled cases falls through to completion with the
            // timers left as they are.
            switch (_result)
            {
                case ClearFieldResult.PlayerCancelled:
                    // Every bomb gathered this turn gets three more, not only those at zero; for
                    // example, timers 0 and 4 become 3 and 7.
                    bombs.ForEach(c => c.IncreaseTimer(3));
                    break;
                case ClearFieldResult.UserCancelledPurchase:
                    _taskController.LoseGame(LevelLoseContext.Petard);
                    // The coroutine keeps yielding forever here, so IsCompleted is never set and
                    // the step never reports finishing.
                    while (true)
                        yield return new WaitForEndOfFrame();
            }

            IsCompleted = true;
        }

        private void OnClearFieldWindowClosed(ClearFieldType type, ClearFieldResult result)
        {
            _result = result;
        }

        private List<Bomb> GetAllNoBlockedBombs()
        {
            List<Bomb> bombs = new List<Bomb>();
            Cell[,] cells = _fieldModel.Cells;
            int numXDimension = cells.GetLength(0);
            int numYDimension = cells.GetLength(1);
            for (int i = 0; i < numXDimension; i++)
            {
                for (int j = 0; j < numYDimension; j++)
                {
                    Cell cell = cells[i, j];
                    // Skips empty cells, non-bomb items and bombs under a hiding blocker; the cast
                    // below relies on ItemType.Bomb items being Bomb instances.
                    if (cell.Item == null ||
                        cell.Item.ItemType != ItemType.Bomb ||
                        cell.IsUnderHidingBlocker())
                        continue;
                    ISuperable property = cell.Item.GetSuperableProperty();
                    if (property.SuperType != SuperType.Default)
                        continue;

                    bombs.Add(cell.Item as Bomb);
                }
            }

            return bombs;
        }
    }
}
