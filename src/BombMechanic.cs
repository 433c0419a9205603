/*
 * Counts down the timers of bombs on the field each time it runs and, when any timer reaches zero,
 * asks the player through a clear-field window whether to buy more time. Execute decrements the
 * timers, pauses, then opens the window and polls the _result field that the window's close
 * callback writes. A purchase adds three to every counted bomb; a cancelled purchase loses the
 * game and the coroutine then waits forever, so IsCompleted stays false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Windows;

public class BombMechanic : BaseMechanic
{
    private readonly Field _field;
    private readonly IWindowsController _windowsController;
    private readonly ITaskController _taskController;

    /// <summary>
    /// Written only by OnClearFieldWindowClosed; None means no answer yet, so Execute resets it
    /// before opening the window.
    /// </summary>
    private ClearFieldResult _result = ClearFieldResult.None;

    public BombMechanic(Field field, IWindowsController windowsController, ITaskController taskController)
    {
        _field = field;
        _windowsController = windowsController;
        _taskController = taskController;
    }

    public override MechanicType MechanicType { get { return MechanicType.Bomb; } }

    public override IEnumerator Execute()
    {
        var bombs = GetAllNoBlockedBombs();
        bombs.ForEach(c => c.DecreaseTimer());

        yield return new WaitForSeconds(0.3f);

        // Only bombs in this turn's list are checked, so a bomb skipped by GetAllNoBlockedBombs
        // cannot open the window.
        var bombsWithZeroTimer = bombs.FindAll(c => c.Timer == 0);
        if (bombsWithZeroTimer.Count == 0)
        {
            IsCompleted = true;
            yield break;
        }

        _result = ClearFieldResult.None;
        _windowsController.OpenWindow(WindowType.ClearField, new ClearFieldWindowParams(ClearFieldType.Bombs, OnClearFieldWindowClosed));
        while (_result == ClearFieldResult.None)
        {
            yield return new WaitForEndOfFrame();
        }

        switch (_result)
        {
            case ClearFieldResult.UserBoughtClearField:
                // Every listed bomb gets +3, not just those at zero; e.g. timers 0 and 2 become 3
                // and 5.
                bombs.ForEach(c => c.IncreaseTimer(3));
                break;
            case ClearFieldResult.UserCancelledPurchase:
                _taskController.LoseGame(LevelDefeatCallReason.Lose);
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

    /// <summary>
    /// A bomb's timer ticks only if its cell is not hidden by a blocker and its superable property
    /// has no super type.
    /// </summary>
    private List<Bomb> GetAllNoBlockedBombs()
    {
        List<Bomb> list = new List<Bomb>();

        Cell[,] cells = _field.Cells;
        int totalI = cells.GetLength(0);
        int totalJ = cells.GetLength(1);

        for (int i = 0; i < totalI; i++)
        {
            for (int j = 0; j < totalJ; j++)
            {
                Cell cell = cells[i, j];
                if (cell.Item == null || cell.Item.ItemType != ItemType.Bomb || cell.IsUnderHidingBlocker())
                {
                    continue;
                }

                Bomb bomb = cell.Item as Bomb;
                ISuperable superableProperty = bomb.GetSuperableProperty();
                if (superableProperty.SuperType != SuperType.None)
                {
                    continue;
                }

                list.Add(bomb);
            }
        }

        return list;
    }
}
