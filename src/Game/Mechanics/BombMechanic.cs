/*
 * Counts down bomb timers each turn and, when any timer reaches zero, waits on a clear-field
 * window to decide the outcome. Execute gathers plain bombs that are not under a hiding blocker,
 * decrements each timer, then opens the window and polls _result, which the window's close
 * callback fills. Buying the clear adds turns to every counted bomb. Cancelling loses the level
 * and keeps the coroutine suspended.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using Game.Field;
using Game.Game.Constants;
using Game.Purchasing;
using Game.Task;
using Game.UI.LevelWindows.StageDefeat;
using UnityEngine;
using OneLineSystems.ParticleMagic;
using Windows;
using Windows.ClearField;
using Windows.LevelDefeat;
using Object = System.Object;

namespace Game.Mechanics
{
    public class BombMechanic : BaseMechanic
    {
        private readonly IFieldModel _fieldModel;
        private readonly IWindowsController _windowsController;
        private readonly ITaskController _taskController;

        /// <summary>
        /// Written only by OnClearFieldWindowClosed. None means the window has not answered yet.
        /// </summary>
        private ClearFieldResult _result = ClearFieldResult.None;
        
        public BombMechanic(
            IFieldModel fieldModel, 
            IWindowsController windowsController,
            ITaskController taskController)
        {
            _fieldModel = fieldModel;
            _windowsController = windowsController;
            _taskController = taskController;
        }

        public override MechanicType MechanicType
        {
            get { return MechanicType.Bomb; }
        }

        public override IEnumerator Execute(Action onFieldChanged)
        {
            List<Bomb> bombs = GetAllNoBlockedBombs();
            if (bombs.Count > 0)
            {
                bombs.ForEach(b =>
                {
                    b.DecreaseTimer();
                });
                // The pause runs only when at least one bomb ticked. With no bombs, the check
                // below finds none at zero and the mechanic completes at once.
                yield return new WaitForSeconds(0.3f);
            }

            // Timers are checked after decrementing, so a bomb at 1 triggers this turn. For
            // example, timers 1 and 3 become 0 and 2, and one bomb is at zero.
            List<Bomb> bombsWithZeroTimer = bombs.FindAll(c => c.Timer == 0);
            if (bombsWithZeroTimer.Count == 0)
            {
                IsCompleted = true;
                yield break;
            }
            
            // Reset before the window opens, so a result left over from an earlier run cannot end
            // the wait below immediately.
            _result = ClearFieldResult.None;
            _windowsController.OpenWindow(WindowType.ClearField, new ClearFieldWindowParams(ClearFieldType.Bombs, OnClearFieldWindowClosed));
            while (_result == ClearFieldResult.None)
            {
                yield return new WaitForEndOfFrame();
            }
            
            // Any other result skips both branches and completes without touching the timers.
            switch (_result)
            {
                case ClearFieldResult.UserBoughtClearField:
                    // Buying adds 3 turns to every counted bomb, not only the ones
                    // that reached zero. For example, timers 0 and 2 become 3 and 5.
                    bombs.ForEach(c => c.IncreaseTimer(3));
                    break;
                // After a loss this loops forever, so IsCompleted is never set and the caller
                // never sees this mechanic finish.
                case ClearFieldResult.UserCancelledPurchase:
                    _taskController.LoseGame(LevelLoseContext.Petard);
                    while (true)
                    {
                        yield return new WaitForEndOfFrame();
                    }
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
            int width = cells.GetLength(0);
            int height = cells.GetLength(1);
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    Cell cell = cells[i, j];
                    // Skips empty cells, non-bomb items and bombs under a hiding blocker. The as
                    // cast below yields null if an ItemType.Bomb item is not a Bomb.
                    if (cell.Item == null || cell.Item.ItemType != ItemType.Bomb || cell.IsUnderHidingBlocker())
                    {
                        continue;
                    }

                    ISuperable superable = cell.Item.GetSuperableProperty();
                    // Only bombs of SuperType.Simple are counted. Any other super type is left out
                    // of ticking.
                    if (superable.SuperType != SuperType.Simple)
                    {
                        continue;
                    }

                    bombs.Add(cell.Item as Bomb);
                }
            }

            return bombs;
        }
    }
}
