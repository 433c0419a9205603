/*
 * Runs the owl step of a turn. It gathers simple owls on unblocked cells, and if any owl reports
 * being on top it opens the clear-field window: buying destroys those owls through the damager,
 * while declining triggers a level defeat. Otherwise each owl hops toward row 0 by swapping with
 * the first movable item found at a lower row index. Jump animations report back through callbacks
 * that decrement _jumpingOwlsCount, and the damager reports through _owlsDestroyed, so Execute
 * resets both before each run. Swapped items are queued on the ItemsMover and started only after
 * an owl has hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Match3.Damage;
using Match3.Fields;
using Match3.Fields.Cells;
using Match3.Items;
using Match3.Items.Main;
using Match3.Items.Main.Owls;
using Match3.Items.Properties;
using Match3.ItemsMoving;
using Match3.ItemsMoving.HelperMethods;
using Match3.Matches;
using Match3.Timer.Base;
using Scenes.Match3.Items;
using UnityEngine;
using Utils.Extensions.Coroutines;
using Windows;
using Windows.ClearField;
using Match3.Finalizing;

namespace Match3.Mechanics.Owls
{
    using ISuperable = global::Match3.Items.Properties.ISuperable;

    public class OwlsMechanic : Mechanic
    {
        private readonly Field _field;
        private readonly Damager _damager;
        private readonly Finalizer _finalizer;
        private readonly ItemsMover _itemsMover;
        /// <summary>
        /// Number of started owl jumps whose finish callback has not fired yet; CoMoveOwls waits
        /// until it is back to zero.
        /// </summary>
        private int _jumpingOwlsCount;
        /// <summary>
        /// Set only by the damager's completion callback; CoBuyEscapedOwls polls it each frame.
        /// </summary>
        private bool _owlsDestroyed;

        public OwlsMechanic(
            Field field,
            Damager damager,
            Finalizer finalizer,
            ItemsMover itemsMover)
        {
            _field = field;
            _damager = damager;
            _finalizer = finalizer;
            _itemsMover = itemsMover;
        }

        public override MechanicId MechanicId => Match3.Mechanics.MechanicId.Owl;

        public override IEnumerator Execute(Action onFieldChanged)
        {
            _jumpingOwlsCount = 0;
            _owlsDestroyed = false;
            // onFieldChanged is raised before any owl is examined, even when nothing will move
            // this run.
            onFieldChanged.Invoke();

            var owls = GetOwls();
            var escapedOwls = GetEscapedOwls(owls);

            // Escape takes priority: when any owl is on top, no owl moves this run and the method
            // returns without setting IsCompleted.
            if (escapedOwls.Count > 0)
            {
                yield return CoBuyEscapedOwls(owls, escapedOwls).Execute();
                yield break;
            }
            
            if (owls.Count > 0)
            {
                yield return CoMoveOwls(owls).Execute();
            }
            IsCompleted = true;
        }

        private IEnumerator CoBuyEscapedOwls(ICollection<Owl> owls, IEnumerable<Owl> escapedOwls)
        {
            var windowIsClosed = false;
            bool userBoughtFieldClearing = false;

            WindowsManager.OpenWindow(WindowId.ClearField, new ClearFieldWindowParams(Windows.ClearField.Sections.SectionId.Owl, 
                () =>
                {
                    windowIsClosed = true;
                    userBoughtFieldClearing = true;
                },
                () =>
                {
                    windowIsClosed = true;
                }
                ));
                
            // The window reports only through its two callbacks, so the coroutine polls once per
            // frame until either one has run.
            while (!windowIsClosed)
            {
                yield return new WaitForEndOfFrame();
            }
            
            if (userBoughtFieldClearing)
            {
                yield return new WaitForSeconds(0.5f);
                // All escaped owls' cells go into one match of type Other under key 0, so a single
                // damage pass destroys them together; they are also taken out of the owls list.
                var container = new MatchesContainer();
                var match = new MatchContainer(MatchType.Other);

                foreach (var owl in escapedOwls)
                {
                    match.Cells.Add(_field.GetCell(owl.Coords));
                    owls.Remove(owl);
                }

                container.Matches.Add(0, match);
                // The damage coroutine is started with Execute rather than yielded, so its end is
                // observed only through the _owlsDestroyed flag set in the callback.
                _damager.CoDealDamage(container, () => _owlsDestroyed = true).Execute();
                
                while (!_owlsDestroyed)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            else
            {
                // Declining the purchase ends the level, and the endless wait below means this
                // coroutine never completes.
                _finalizer.Defeat(Scenes.Match3.Tasks.LevelDefeatReason.Owls);

                while (true)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        private IEnumerator CoMoveOwls(List<Owl> owls)
        {
            // GetOwls lists owls from row 0 upward; reversing handles the highest row index first,
            // e.g. an owl in row 5 before one in row 2.
            owls.Reverse();

            var isHidden = false;
            var atLeastOneOwlJumped = false;
            
            foreach (var owl in owls)
            {
                var itemForSwap = GetItemForSwap(owl);
                if (itemForSwap == null) continue;
                atLeastOneOwlJumped = true;
                // The swap is made in the field model at once; the swapped item's Coords are read
                // after the swap as the destination of its movement, which waits for StartMove.
                _field.SwapItems(owl.Coords, itemForSwap.Coords);
                var moveDataSequence = new MoveDataSequence(itemForSwap, new MoveData(itemForSwap.Coords));
                _itemsMover.AddSequence(moveDataSequence);
                _jumpingOwlsCount++;
                // Every owl's hide callback sets the same flag, so the wait below ends when the
                // first owl hides.
                owl.Jump(OnOwlJumpFinished,() => isHidden = true);
            }

            if (atLeastOneOwlJumped)
            {
                // The wait is skipped when no owl jumped, because then no hide callback would ever
                // fire.
                while (!isHidden)
                {
                    yield return new WaitForEndOfFrame();
                }
            }

            // Queued moves start once an owl is hidden; when no owl jumped this runs with nothing
            // queued, and the counter below is already zero.
            _itemsMover.StartMove();

            while (_jumpingOwlsCount > 0)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// An owl counts as escaped when its cell is not under blockers and the field reports it on
        /// top.
        /// </summary>
        private List<Owl> GetEscapedOwls(IEnumerable<Owl> owls)
        {
            var escapedOwls = new List<Owl>();
            
            foreach (var owl in owls)
            {
                var cell = _field.GetCell(owl.Coords);
                if (cell.IsUnderBlockers()) continue;
                if (_field.IsOnTop(owl))
                {
                    escapedOwls.Add(owl);
                }
            }

            return escapedOwls;
        }
        
        private void OnOwlJumpFinished()
        {
            _jumpingOwlsCount--;
        }

        /// <summary>
        /// Walks the owl's column from Row - 1 down to row 0 and returns the first movable item to
        /// swap with, or null. Blockers, another owl, a bottom edge, an empty cell (even a hole,
        /// since the null check comes first) or an immovable item end the search; holes holding an
        /// item and ValidThroughItems are passed over. Example: owl in row 4, Sphere in row 3,
        /// movable item in row 2 gives the row 2 item; if row 2 were empty the result is null and
        /// the owl stays.
        /// </summary>
        private IItem GetItemForSwap(IItem owl)
        {
            for (var  row = owl.Coords.Row - 1; row >= 0; row--)
            {
                var cell = _field.GetCell(owl.Coords.Column, row);

                if (cell.IsUnderBlockers())
                    return null;

                if (cell.Item != null && cell.Item.ItemId == ItemId.Owl)
                    return null;

                if (cell.ContainsEdge(DrareRen.Match3.EdgeType.Bottom))
                    return null;

                if (cell.Item == null)
                    return null;
                
                if ((cell.IsHole() || OwlsMechanicConstants.ValidThroughItems.Contains(cell.Item.ItemId)))
                    continue;

                if (!cell.IsHole() && !cell.Item.IsMovable)
                    return null;

                return cell.Item;
            }

            return null;
        }
        
        /// <summary>
        /// Collects owls row by row from row 0; owls under blockers and owls whose SuperId is not
        /// Simple are left out, so they neither escape nor move.
        /// </summary>
        private List<Owl> GetOwls()
        {
            var result = new List<Owl>();

            var cells = _field.Cells;
            var rowCount = cells.GetLength(0);
            var columnCount = cells.GetLength(1);

            for (var row = 0; row < rowCount; row++)
            {
                for (var column = 0; column < columnCount; column++)
                {
                    var cell = cells[row, column];

                    if (cell.Item == null
                        || cell.IsUnderBlockers()
                        || cell.Item.ItemId != ItemId.Owl
                        || (((ISuperable) cell.Item).SuperId != Scenes.Match3.Items.Components.Supers.SuperId.Simple)) continue;

                    var owl = cell.Item as Owl;
                    result.Add(owl);
                }
            }

            return result;
        }
    }
}
