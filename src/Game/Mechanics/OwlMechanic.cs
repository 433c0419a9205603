/*
 * Runs the owl step of a turn. It gathers the plain owls on the field that are not under blockers.
 * If any of them is on top, it opens the clear-field purchase window and moves nothing; otherwise
 * each owl swaps places with the nearest suitable item toward row 0 in its column. A bought
 * clear-field destroys the escaped owls through the damage controller, and a cancelled purchase
 * loses the level. The waits are driven by fields that callbacks set (window result, destruction
 * done, jump count), which the coroutines poll once per frame on the view component.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CrossPromo;
using Game.Combinations;
using Game.Damage;
using Game.Field;
using Game.Moving;
using Game.Task;
using UnityEngine;
using Windows;
using Windows.ClearField;
using Windows.LevelDefeat;

namespace Game.Mechanics
{
    public class OwlMechanic : BaseMechanic
    {
        //--------------------------------------------------------------------------------------------------
        private readonly IFieldModel        _fieldModel;
        private readonly ItemsPriority      _itemsPriority;
        private readonly IMovingController  _movingController;
        private readonly IWindowsController _windowsController;
        private readonly CrossPromoController _crossPromoController;
        private readonly IDamageController _damageController;
        private readonly OwlMechanicView _view;
        private readonly ITaskController _taskController;

        /// <summary>
        /// Owl jumps started but not yet finished: MoveOwlsCoroutine raises it before each Jump,
        /// OnOwlJumpFinished lowers it, and the coroutine waits until it is back to zero.
        /// </summary>
        private int _jumpingOwlsCount;

        /// <summary>
        /// Outcome delivered by the clear-field window callback; None means the window has not
        /// answered yet, and BuyEscapedOwlsCoroutine polls until it changes.
        /// </summary>
        private ClearFieldResult _clearFieldWindowResult = ClearFieldResult.None;

        /// <summary>
        /// Set by the damage controller's completion callback once the escaped owls have been
        /// destroyed.
        /// </summary>
        private bool _owlsDestroyed = false;

        /// <summary>
        /// Item types an owl looks past when it searches its column for a swap partner; a cell
        /// holding one of these is skipped instead of ending the search.
        /// </summary>
        private static List<ItemType> _throughItems = new List<ItemType>()
        {
            ItemType.Bug,
            ItemType.Parrot,
            ItemType.Sphere,
            ItemType.StoneEater
        };

        /// <summary>
        /// A cell whose blockers are all of these types is passed over during the swap search
        /// instead of stopping it.
        /// </summary>
        private static List<ItemType> _throughBlockers = new List<ItemType>()
        {
            ItemType.StoneEater,
            ItemType.Skull
        };

        //--------------------------------------------------------------------------------------------------
        public OwlMechanic(IFieldModel fieldModel,
                           ItemsPriority itemsPriority,
                           IMovingController movingController,
                           IWindowsController windowsController,
                           CrossPromoController crossPromoController,
                           IDamageController damageController,
                           OwlMechanicView view,
                           ITaskController taskController)
        {
            _fieldModel         = fieldModel;
            _itemsPriority      = itemsPriority;
            _movingController   = movingController;
            _windowsController  = windowsController;
            _crossPromoController = crossPromoController;
            _damageController   = damageController;
            _view               = view;
            _taskController     = taskController;
        }



        //--------------------------------------------------------------------------------------------------
        public override MechanicType MechanicType { get { return MechanicType.Owl; } }


        
        //--------------------------------------------------------------------------------------------------
        public override IEnumerator Execute(System.Action onFieldChanged)
        {
            // The same instance runs again on later turns, so the callback-driven state is reset
            // here; stale values would end the waits at once.
            _clearFieldWindowResult = ClearFieldResult.None;

            _jumpingOwlsCount = 0;
            _owlsDestroyed = false;

            onFieldChanged?.Invoke();

            List<Owl> owls = GetOwls();
            List<Owl> escapedOwls = GetEscapedOwls(owls);

            // Escaped owls take precedence: when at least one is on top, no owl moves on this run.
            if (escapedOwls.Count > 0)
            { 
                yield return _view.StartCoroutine(BuyEscapedOwlsCoroutine(owls, escapedOwls));
                yield break;
            }

            else
            { 
                yield return _view.StartCoroutine(MoveOwlsCoroutine(owls));
            }

            IsCompleted = true;
        }

        private void OnEscapedOwlsDestroyed()
        {
            _owlsDestroyed = true;
        }


        //--------------------------------------------------------------------------------------------------
        private IEnumerator BuyEscapedOwlsCoroutine(List<Owl> owls, List<Owl> escapedOwls)
        {
            // The window reports its outcome through OnClearFieldWindowClosed, which is the only
            // place besides Execute that writes _clearFieldWindowResult.
            _windowsController.OpenWindow(WindowType.ClearField, new ClearFieldWindowParams(ClearFieldType.Owls, OnClearFieldWindowClosed));

            while (_clearFieldWindowResult == ClearFieldResult.None)
            {
                yield return new WaitForEndOfFrame();
            }

            // On a cancelled purchase the level is lost, and this coroutine then yields every
            // frame forever, so the owl step does not continue on that path.
            if (_clearFieldWindowResult == ClearFieldResult.UserCancelledPurchase)
            {
               _taskController.LoseGame(LevelLoseContext.Bird);

                while (true)
                {
                    yield return new WaitForEndOfFrame();
                }
            }

            // Any result other than UserBoughtClearField or UserCancelledPurchase ends the coroutine without
            // destroying owls.
            if (_clearFieldWindowResult != ClearFieldResult.UserBoughtClearField)
            {
                yield break;
            }

            yield return new WaitForSeconds(0.5f);

            CombinationsContainer container = new CombinationsContainer();
            CombinationInfo combinationInfo = new CombinationInfo();

            // All escaped owls go into one combination so that a single Destroy call handles them.
            // They are also removed from the owls list that Execute passed in.
            foreach (var owl in escapedOwls)
            {
                combinationInfo.Items.Add(owl);
                owls.Remove(owl);
            }

            container.AddCombinationInfo(CombinationType.Other, combinationInfo);

            // The object returned by Destroy is executed right away, and OnEscapedOwlsDestroyed is
            // the completion callback that the loop below waits on.
            _damageController.Destroy(container, OnEscapedOwlsDestroyed).Execute();

            while (_owlsDestroyed == false)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        //--------------------------------------------------------------------------------------------------
        private IEnumerator MoveOwlsCoroutine(List<Owl> owls)
        {
            owls.Reverse();

            foreach (var owl in owls)
            {
                // Null means this owl has nothing to swap with this turn, so it stays where it is.
                BaseItem item = GetItemForSwap(owl);

                if (item == null)
                {
                    continue;
                }

                // The item's position is saved because it becomes the owl's new coordinates after
                // the swap.
                ItemCoords owlCoords = item.Coords;

                // The two cells' contents are swapped in the model and then the Coords are
                // exchanged. Example: an owl at (2,5) and an item at (2,3) leave the item at (2,5)
                // and the owl at (2,3).
                _fieldModel.GetCell(item.Coords).Item  = owl;
                _fieldModel.GetCell(owl.Coords).Item   = item;
                item.Coords = owl.Coords;
                owl.Coords = owlCoords;

                // The item is queued to slide into the owl's old cell, while the owl is animated
                // separately by Jump.
                MoveInfo moveInfo = new MoveInfo(item, item.Coords);

                _movingController.AddItemToQueue(moveInfo);

                // The counter goes up before Jump, so a finish callback is matched even if it
                // fires during Jump itself.
                _jumpingOwlsCount++;

                owl.Jump(owlCoords, OnOwlJumpFinished);
            }

            // Starts the queued item moves; it is called even when no owl queued anything.
            _movingController.StartMove(null, MovingType.Move);

            while (_jumpingOwlsCount > 0)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        //--------------------------------------------------------------------------------------------------
        private void OnClearFieldWindowClosed(ClearFieldType type, ClearFieldResult result)
        {
            _clearFieldWindowResult = result;
        }

        //--------------------------------------------------------------------------------------------------
        private List<Owl> GetEscapedOwls(List<Owl> owls)
        {
            List<Owl> escapedOwls = new List<Owl>();

            foreach (Owl owl in owls)
            {
                Cell cell = _fieldModel.GetCell(owl.Coords);

                // An owl covered by a blocker never counts as escaped.
                if (cell.IsUnderBlockers())
                {
                    continue;
                }

                // The field model decides whether the owl is on top; only such owls are sent to
                // the purchase window.
                if (_fieldModel.IsOnTop(owl))
                {
                    escapedOwls.Add(owl);
                }
            }

            return escapedOwls;
        }

        //--------------------------------------------------------------------------------------------------
        private void OnOwlJumpFinished()
        {
            _jumpingOwlsCount--;
        }

        //--------------------------------------------------------------------------------------------------
        private BaseItem GetItemForSwap(Owl owl)
        {
            // Walks the owl's column toward row 0, starting at the neighbouring cell; an owl
            // already at row 0 gets null. Example: an owl at J=4, with a hole at J=3 and a movable
            // tile at J=2, gets the tile.
            for (int row = owl.Coords.J - 1; row >= 0; row--)
            {
                Cell cell = _fieldModel.GetCell(owl.Coords.I, row);

                // Passable cells are holes, cells holding a through item, and cells whose blockers
                // are all through blockers; the search continues past them.
                if (cell.IsAnyHole() || (cell.Item != null && _throughItems.Contains(cell.Item.ItemType)) || (cell.Blockers.Count > 0 && IsThroughBlockers(cell)))
                {
                    continue;
                }

                // The first cell that is not passable ends the search. It yields a partner only if
                // it has an uncovered, movable item that is not another owl.
                if (cell.Item == null || cell.IsUnderBlockers() || cell.Item.HasProperty(ItemProperty.Movable) == false || cell.Item.ItemType == ItemType.Owl)
                {
                    return null;
                }

                return cell.Item;
            }

            return null;
        }

        /// <summary>
        /// Returns true only when every blocker in the cell is a through blocker; an empty blocker
        /// set would also give true, which is why the caller checks Count first.
        /// </summary>
        private bool IsThroughBlockers(Cell cell)
        {
            foreach (KeyValuePair<ItemType, BaseItem> blocker in cell.Blockers)
            {
                if (!_throughBlockers.Contains(blocker.Key))
                {
                    return false;
                }
            }

            return true;
        }

        //--------------------------------------------------------------------------------------------------
        private List<Owl> GetOwls()
        {
            List<Owl> owls = new List<Owl>();

            Cell[,] cells = _fieldModel.Cells;
            int horCellsCount = cells.GetLength(0);
            int verCellsCount = cells.GetLength(1);

            for (int i = 0; i < horCellsCount; i++)
            {
                for (int j = 0; j < verCellsCount; j++)
                {
                    Cell cell = cells[i, j];

                    if (cell.Item == null || cell.IsUnderBlockers())
                    {
                        continue;
                    }

                    // Only owls whose super type is Simple take part; other owl variants are left
                    // out of this mechanic.
                    if (cell.Item.ItemType != ItemType.Owl || cell.Item.GetSuperableProperty().SuperType != SuperType.Simple)
                    {
                        continue;
                    }

                    Owl owl = cell.Item as Owl;
                    owls.Add(owl);
                }
            }

            return owls;
        }
    }
}
