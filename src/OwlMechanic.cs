/*
 * Checks whether any normal, unblocked owl is on top according to Field.IsOnTop. If one is, it
 * opens the clear-field window, then either loses the game or destroys those owls, and returns
 * without setting IsCompleted. Otherwise each owl swaps with the nearest item that qualifies at
 * lower j in its own line. The field is updated at once, the displaced item's move is queued, and
 * the owls' jumps are awaited. The coroutines run on _view, and the window, destroy and jump
 * callbacks report back through fields that Execute resets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Windows;

public class OwlMechanic : BaseMechanic
{
    private readonly Field _field;
    private readonly ItemsPriority _itemsPriority;
    private readonly IItemsMoveController _itemsMoveController;
    private readonly IWindowsController _windowsController;
    private readonly CrossPromoController _crossPromoController;
    private readonly IItemsDestroyController _itemsDestroyController;
    private readonly OwlMechanicView _view;
    private readonly ITaskController _taskController;
    /// <summary>
    /// Owl jumps still in the air. OnOwlJumpFinished lowers it.
    /// </summary>
    private int _jumpingOwlsCount;
    private bool _owlsDestroyed = false;

    /// <summary>
    /// None until the window's close callback stores a result. BuyEscapedOwlsCoroutine polls this
    /// field every frame.
    /// </summary>
    private ClearFieldResult _clearFieldWindowResult = ClearFieldResult.None;
    
    /// <summary>
    /// GetItemForSwap steps past cells holding these types instead of stopping at them.
    /// </summary>
    private List<ItemType> _throughItems = new List<ItemType>() // owl ignoring items
    {
        ItemType.Bug, ItemType.Parrot
    };

    public OwlMechanic(Field field, ItemsPriority itemsPriority, IItemsMoveController itemsMoveController,
        IWindowsController windowsController, CrossPromoController crossPromoController, IItemsDestroyController itemsDestroyController, OwlMechanicView view, ITaskController taskController)
    {
        _field = field;
        _itemsPriority = itemsPriority;
        _itemsMoveController = itemsMoveController;
        _windowsController = windowsController;
        _crossPromoController = crossPromoController;
        _itemsDestroyController = itemsDestroyController;
        _view = view;
        _taskController = taskController;
    }
    public override MechanicType MechanicType => MechanicType.Owl;

    public override IEnumerator Execute()
    {
        // Callbacks from an earlier run write these fields, so they must be reset before a new run
        // reads them.
        _clearFieldWindowResult = ClearFieldResult.None;
        _jumpingOwlsCount = 0;
        _owlsDestroyed = false;

        var owls = GetOwls();
        var escapedOwls = GetEscapedOwls(owls);
        if (escapedOwls.Count > 0) {
            yield return _view.StartCoroutine(BuyEscapedOwlsCoroutine(owls, escapedOwls));
            // IsCompleted is not set on this branch.
            yield break;
        }
        yield return _view.StartCoroutine(MoveOwlsCoroutine(owls));
        IsCompleted = true;
    }

    private void OnEscapedOwlsDestroyed() {
        _owlsDestroyed = true;
    }

    private IEnumerator BuyEscapedOwlsCoroutine(List<Owl> owls, List<Owl> escapedOwls) {
        _windowsController.OpenWindow(WindowType.ClearField, new ClearFieldWindowParams(ClearFieldType.Owls, OnClearFieldWindowClosed));
        while (true) {
            if (_clearFieldWindowResult != ClearFieldResult.None) {
                switch (_clearFieldWindowResult) {
                    // After the loss is triggered, the coroutine yields every frame forever, so
                    // Execute never resumes on this path.
                    case ClearFieldResult.UserCancelledPurchase:
                        _taskController.LoseGame(LevelDefeatCallReason.Lose);
                        while (true) {
                            yield return new WaitForEndOfFrame();
                        }
                    case ClearFieldResult.UserBoughtClearField:
                        yield return new WaitForSeconds(0.5f);
                        var combinations = new CombinationsContainer();
                        var combinationInfo = new CombinationInfo();
                        // All escaped owls go into one combination of type Other, so they are
                        // destroyed in a single call.
                        foreach (var owl in escapedOwls) {
                            combinationInfo.Items.Add(owl);
                            owls.Remove(owl);
                        }
                        combinations.AddCombinationInfo(CombinationType.Other, combinationInfo);
                        // The destroy coroutine is not yielded on. The loop at the end waits for
                        // OnEscapedOwlsDestroyed instead.
                        CoroutineExtensions.Execute(_itemsDestroyController.Destroy(combinations, OnEscapedOwlsDestroyed));
                        break;
                    // Any other result ends the coroutine without losing the game or destroying
                    // anything.
                    default:
                        yield break;
                }
                // This break leaves the polling loop. The break inside the switch only leaves the
                // switch.
                break;
            }

            yield return new WaitForEndOfFrame();
        }
        while (!_owlsDestroyed) {
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator MoveOwlsCoroutine(List<Owl> owls) {
        // GetOwls lists owls by ascending i, then j. Reversing the list means the owl with the
        // largest j in a line acts first, before the owls below it in that line have moved.
        owls.Reverse();
        foreach (var owl in owls)
        {
            var itemForSwap = GetItemForSwap(owl);
            if (itemForSwap == null)
            {
                continue;
            }

            // The target is saved before Coords are overwritten. The cells and the two items'
            // Coords are then swapped together.
            var targetCoords = itemForSwap.Coords;
            _field.GetCell(itemForSwap.Coords).Item = owl;
            _field.GetCell(owl.Coords).Item = itemForSwap;
            itemForSwap.Coords = owl.Coords;
            owl.Coords = targetCoords;
            // The queued move targets the item's new Coords, which are the owl's former cell.
            var itemInfo = new MoveInfo(itemForSwap, itemForSwap.Coords);
            _itemsMoveController.AddItemToQueue(itemInfo);
            _jumpingOwlsCount++;
            owl.Jump(targetCoords, OnOwlJumpFinished);
        }
        // StartMove is called once, after all moves are queued. It is called even when nothing was
        // queued.
        _itemsMoveController.StartMove();
        
        while (_jumpingOwlsCount > 0)
        {
            yield return new WaitForEndOfFrame();
        }

    }

    private void OnClearFieldWindowClosed(ClearFieldType type, ClearFieldResult result) {
        _clearFieldWindowResult = result;
    }

    private List<Owl> GetEscapedOwls(List<Owl> owls) {
        var results = new List<Owl>();
        foreach (var owl in owls)
        {
            if (_field.GetCell(owl.Coords).IsUnderBlockers()) {
                continue;
            }

            if (_field.IsOnTop(owl))
            {
                results.Add(owl);
            }
        }

        return results;
    }

    private void OnOwlJumpFinished()
    {
        _jumpingOwlsCount--;
    }
    
    /// <summary>
    /// Walks down the owl's line from j-1 toward 0. For an owl at (2,5), a hole at (2,4) and a
    /// parrot at (2,3) are stepped past, and a movable tile at (2,2) is returned. An empty,
    /// blocked, immovable or owl cell at that point ends the search with null, as does running past
    /// 0.
    /// </summary>
    private BaseItem GetItemForSwap(Owl owl)
    {
        for (var i = owl.Coords.J - 1; i >= 0; i--)
        {
            var cell = _field.GetCell(owl.Coords.I, i);
            if (cell.IsAnyHole() || (cell.Item != null && _throughItems.Contains(cell.Item.ItemType)))
            {
                continue;
            }
    
            if (cell.Item == null || cell.IsUnderBlockers() || !cell.Item.HasProperty(ItemProperty.Movable) ||
                cell.Item.ItemType == ItemType.Owl)
            {
                return null;
            }
                
            return cell.Item;
        }
        
        
        return null;
    }

    private List<Owl> GetOwls()
    {
        var results = new List<Owl>();
        for (var i = 0; i < _field.Cells.GetLength(0); i++)
        {
            for (var j = 0; j < _field.Cells.GetLength(1); j++)
            {
                var cell = _field.Cells[i, j];
                // Only unblocked owls whose super type is Normal take part.
                if (cell.Item == null || cell.IsUnderBlockers() || cell.Item.ItemType != ItemType.Owl || cell.Item.GetSuperableProperty().SuperType != ItemSuperType.Normal) 
                    continue;
                var owl = cell.Item as Owl;
                results.Add(owl);
            }
        }

        return results;
    }
}
