/*
 * Advances owls on the match-3 field and handles owls that have reached the top. Execute gathers
 * the owls that are not under blockers. If any of them is on top, it opens the clear-field window
 * and then either destroys those owls through the damage dealer or reports a lost game, leaving
 * IsCompleted unset. Otherwise each owl swaps with the first movable item found toward row 0 in
 * its column, and the run waits on the owls' jump callbacks and the moving controller. Coroutines
 * are started on the OwlMechanicView component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Coroutines;
using Game_Legacy.Damage;
using Game_Legacy.GameField;
using Game_Legacy.Matches;
using Game_Legacy.Moving;
using Game_Legacy.Tasks;

using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using DrareRen.Match3;
using Utils.Extensions.Coroutines;
using Windows_Legacy;
using Windows_Legacy.ClearField;
using Windows_Legacy.LevelDefeat;

using Object = UnityEngine.Object;



namespace Game_Legacy.Mechanics {
    public class OwlMechanic : BaseMechanic {

        /// <summary>
        /// Items an owl looks past when searching for a swap partner; the list is static, so every
        /// instance shares it.
        /// </summary>
        private static List<ItemId> _throughItems = new List<ItemId> {
            ItemId.Bug, ItemId.Parrot, ItemId.Sphere, ItemId.StoneEater, ItemId.Skull
        };
        
        private readonly IField _field;
        private readonly IMovingController _movingController;
        private readonly IDamageDealer _damageDealer;
        private readonly OwlMechanicView _view;
        private readonly ITasksManager _tasksManager;
        private ClearFieldResult _clearFieldWindowResult = ClearFieldResult.None;

        private int _jumpingOwlsCount = 0;
        private bool _owlsDestroyed = false;

        public OwlMechanic(IField field, IMovingController movingController, IDamageDealer damageDealer, OwlMechanicView view, ITasksManager tasksManager) {
            _field = field;
            _movingController = movingController;
            _damageDealer = damageDealer;
            _view = view;
            _tasksManager = tasksManager;
        }
        
        public override MechanicType MechanicType => MechanicType.Owl;
        
        public override IEnumerator Execute(Action onFieldChanged) {
            // The instance is reused between runs, so the per-run state is reset before anything
            // else happens.
            _clearFieldWindowResult = ClearFieldResult.None;
            _jumpingOwlsCount = 0;
            _owlsDestroyed = false;
             
            onFieldChanged.Invoke();

            List<Owl> owls = GetOwls();
            List<Owl> escapedOwls = GetEscapedOwls(owls);
            
            // This path returns without setting IsCompleted, so no owl moves in the same run.
            if (escapedOwls.Count > 0) {
                yield return _view.StartCoroutine(BuyEscapedOwlsCoroutine(owls, escapedOwls));
                yield break;
            }

            if (owls.Count > 0) {
                yield return _view.StartCoroutine(MoveOwlsCoroutine(owls));                
            }
            
            IsCompleted = true;
        }

        private void OnEscapedOwlsDestroyed() {
            _owlsDestroyed = true;
        }

        private IEnumerator BuyEscapedOwlsCoroutine(List<Owl> owls, List<Owl> escapedOwls) {
            // The close callback stores the result, and the loop below polls it once per frame
            // until it leaves None.
            WindowsManager.OpenWindow(WindowType.ClearField, new ClearFieldWindowParams(ClearFieldType.Owls, OnClearFieldWindowClosed));

            while (_clearFieldWindowResult == ClearFieldResult.None) {
                yield return new WaitForEndOfFrame();
            }

            // A result other than Ok or UserCancelledPurchase leaves the switch and ends the
            // coroutine at once.
            switch (_clearFieldWindowResult) {
                case ClearFieldResult.Ok: {
                    yield return new WaitForSeconds(0.5f);
                    
                    // The cells of all escaped owls go into one MatchType.Other match under key 0,
                    // so they are damaged in a single call.
                    MatchesContainer container = new MatchesContainer();
                    MatchContainer match = new MatchContainer(MatchType.Other);
                    foreach (Owl owl in escapedOwls) {
                        match.Cells.Add(_field.GetCell(owl.Coords));
                        owls.Remove(owl);    
                    }
                    container.Matches.Add(0, match);

                    _damageDealer.CoDealDamage(container, OnEscapedOwlsDestroyed).Execute();
                    while (!_owlsDestroyed) {
                        yield return new WaitForEndOfFrame();
                    }
                }
                    break;
                // After the loss is reported, the coroutine yields every frame without end, so
                // Execute stays suspended at this step.
                case ClearFieldResult.UserCancelledPurchase:
                    _tasksManager.LoseGame(LevelLoseContext.Bird);
                    while (true) {
                        yield return new WaitForEndOfFrame();
                    }
            }
        }

        private IEnumerator MoveOwlsCoroutine(List<Owl> owls) {
            // GetOwls fills the list by ascending row, so reversing it lets the owls with the
            // highest row index pick a partner first. This decides which of two owls in one column
            // meets the other and gets null.
            owls.Reverse();
            
            bool isHidden = false;
            bool atLeastOneOwlJumped = false;
            foreach (Owl owl in owls) {
                BaseItem item = GetItemForSwap(owl);
                if (item == null) {
                    continue;
                }

                atLeastOneOwlJumped = true;
                
                // The swap is applied to the model at once, so owls later in this loop already see
                // the new layout.
                Coords previousOwlCoords = item.Coords;
                _field.GetCell(item.Coords).Item = owl;
                _field.GetCell(owl.Coords).Item = item;
                item.Coords = owl.Coords;
                owl.Coords = previousOwlCoords;

                MoveSequence sequence = new MoveSequence(item, new MoveUnit(item.Coords));
                _movingController.AddSequence(sequence);

                _jumpingOwlsCount++;
                // isHidden is shared by all owls, so the first hidden callback from any owl
                // releases the wait below.
                owl.Jump(previousOwlCoords, OnOwlJumpFinished, () => { isHidden = true; });
            }

            if (atLeastOneOwlJumped) {
                while (!isHidden) {
                    yield return new WaitForEndOfFrame();
                }
            }
            
            _movingController.StartMove();
            // StartMove runs even when no owl jumped; the coroutine then waits until every started
            // jump has finished.
            while (_jumpingOwlsCount > 0) {
                yield return new WaitForEndOfFrame();
            }
        }

        private void OnClearFieldWindowClosed(ClearFieldType type, ClearFieldResult result) {
            _clearFieldWindowResult = result;
        }

        private List<Owl> GetEscapedOwls(List<Owl> owls) {
            List<Owl> escapedOwls = new List<Owl>();
            
            foreach (Owl owl in owls) {
                if (_field.GetCell(owl.Coords).IsUnderBlockers()) {
                    continue;
                }
                
                if (_field.IsOnTop(owl)) {
                    escapedOwls.Add(owl);
                }
            }

            return escapedOwls;
        }

        private void OnOwlJumpFinished() {
            _jumpingOwlsCount--;
        }

        /// <summary>
        /// Scans the owl's column from the row index one below its own toward row 0. It returns
        /// null on a blocked cell, another owl, a bottom edge, an empty cell or a non-movable item.
        /// It skips holes and _throughItems and returns the first movable item. Example: with an
        /// owl at row 4, a Bug at row 3 and a movable item at row 2, the Bug is skipped and the row
        /// 2 item is returned.
        /// </summary>
        private BaseItem GetItemForSwap(Owl owl) {
            for (int i = owl.Coords.Row - 1; i >= 0; i--) {
                Cell lowerCell = _field.GetCell(owl.Coords.Column, i);
                
                if (     lowerCell.IsUnderBlockers() 
                    || (lowerCell.Item != null && lowerCell.Item.ItemId == ItemId.Owl) 
                    || (lowerCell.ContainsEdge(EdgeType.Bottom) || lowerCell.Item == null)) {
                    return null;
                }
                
                if (lowerCell.IsAnyHole() || _throughItems.Contains(lowerCell.Item.ItemId)) {
                    continue;
                }

                if (!lowerCell.IsAnyHole() && !lowerCell.Item.HasProperty(ItemProperty.Movable)) {
                    return null;
                }
                
                return lowerCell.Item;
            }

            return null;
        }

        /// <summary>
        /// Collects owls row by row, leaving out empty cells, cells under blockers, non-owl items
        /// and owls whose superable property has a nonzero SuperId.
        /// </summary>
        private List<Owl> GetOwls() {
            List<Owl> owls = new List<Owl>();
            Cell[,] cells = _field.Cells;
            
            int rowCount = cells.GetLength(0);
            int colCount = cells.GetLength(1);
            
            for (int i = 0; i < rowCount; i++) {
                for (int j = 0; j < colCount; j++) {
                    Cell cell = cells[i, j];
                    
                    if (cell.Item == null || cell.IsUnderBlockers() || cell.Item.ItemId != ItemId.Owl || cell.Item.GetSuperableProperty().SuperId != 0) {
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
