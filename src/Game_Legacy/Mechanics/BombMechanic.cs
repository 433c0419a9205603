/*
 * Counts down the timers of bomb items each turn and, when any reach zero, asks the player through
 * the clear-field window whether to blast them. Execute gathers bombs that are neither under a
 * hiding blocker nor carrying a super id, decrements each timer, and picks out those now at zero.
 * It then opens the window and polls every frame until OnClearFieldWindowClosed stores a result
 * other than None. A Blast result adds three to every gathered bomb's timer. A cancelled purchase
 * loses the level and leaves the coroutine waiting forever, so IsCompleted is never set on that
 * path.
 */
using Game_Legacy.GameField;
using Game_Legacy.Tasks;
using Scenes.Match3.Items;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Windows_Legacy;
using Windows_Legacy.ClearField;
using Windows_Legacy.LevelDefeat;

namespace Game_Legacy.Mechanics
{
    public class BombMechanic : BaseMechanic
    {
        private readonly IField _field;
        private readonly ITasksManager _tasksManager;

        /// <summary>
        /// Written only by the window callback. It is reset to None before each window opens so
        /// that a result left from an earlier turn cannot end the wait early.
        /// </summary>
        private ClearFieldResult _result = ClearFieldResult.None;

        #region IMechanic implementation

        public override MechanicType MechanicType { get { return MechanicType.Bomb; } }

        public BombMechanic(IField field, ITasksManager tasksManager)
        {
            _field = field;
            _tasksManager = tasksManager;
        }

        public override IEnumerator Execute(Action onFieldChanged)
		{
            var noBlockedBombs = GetAllNoBlockedBombs();

            if (noBlockedBombs.Count > 0)
            {
                noBlockedBombs.ForEach(bomb =>
                {
                    bomb.DecreaseTimer();
                });

                // Short pause after the timers tick, skipped when no bombs were found.
                yield return new WaitForSeconds(0.3f);
            }

            // Bombs whose timer reached zero after this turn's decrement; one such bomb is enough
            // to open the window.
            var blockedBombs = noBlockedBombs.FindAll(c => c.Timer == 0);

            if (blockedBombs.Count == 0)
            {
                IsCompleted = true;
                yield break;
            }

            _result = ClearFieldResult.None;

            WindowsManager.OpenWindow(WindowType.ClearField,
                new ClearFieldWindowParams(
                    ClearFieldType.Bombs,
                    OnClearFieldWindowClosed));

            while (_result == ClearFieldResult.None)
            {
                yield return new WaitForEndOfFrame();
            }

            switch (_result)
            {
                case ClearFieldResult.Blast:
                    noBlockedBombs.ForEach(c =>
                    {
                        // Every gathered bomb gets three more turns, not just those at zero; e.g.
                        // timers 0 and 4 become 3 and 7.
                        c.IncreaseTimer(3);
                    });
                    break;
                case ClearFieldResult.UserCancelledPurchase:
                    _tasksManager.LoseGame(LevelLoseContext.Petard);
                    while (true)
                    {
                        yield return new WaitForEndOfFrame();
                    }
            }
            
            IsCompleted = true;
        }

        #endregion

        private void OnClearFieldWindowClosed(ClearFieldType type, ClearFieldResult result)
        {
            _result = result;
        }

        List<Bomb> GetAllNoBlockedBombs()
        {
            var bombs = new List<Bomb>();

            var rows = _field.Cells.GetLength(0);
            var columns = _field.Cells.GetLength(1);

            for (int row = 0; row < rows; row++)
            {
                for (int column = 0; column < columns; column++)
                {
                    var cell = _field.Cells[row, column];

                    if (cell.Item == null ||
                        cell.Item.ItemId != ItemId.Bomb ||
                        cell.IsUnderHidingBlocker())
                    {
                        continue;
                    }

                    var superable = cell.Item.GetSuperableProperty();

                    if (superable.SuperId != SuperId.None)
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
