/*
 * Drives the stone eater piece. Move walks it along a path through its view and updates its
 * coordinates in the ground model at each step. Interact waits for any move to end, then bites a
 * block, collects a treasure or triggers a booster on the target cell. Boosters set busy flags
 * (IsBombing, IsPepper, IsDrilling) while their view coroutines run, and every position change
 * goes through MoveObject followed by the moved signal. The fallable flag is cleared while moving
 * and set again when a booster finishes.
 */
using Zenject;
using System.Collections.Generic;
using Digger.Signals;
using System;
using Digger.Events;
using Digger.Moves;
using UnityEngine;
using Sound;

namespace Digger
{
    public class StoneEaterModel : ObjectModel
    {
        // SERVICES

        [Inject]
        private readonly StoneEaterMovedSignal.Trigger _stoneEaterMovedSignal;

        [Inject]
        private readonly StoneEaterFalledSignal.Trigger _stoneEaterFalledSignal;

        [Inject]
        private readonly MovesController _movesController;

        // PROPERTIES

        private bool _isFallable;
        public override bool IsFallable
        {
            get { return _isFallable; }
        }

        public bool IsFalling { get; private set; }

        public bool IsInteracting { get; private set; }

        public bool IsMoving { get; private set; }

        public bool IsBombing { get; private set; }

        public bool IsPepper { get; private set; }

        public bool IsDrilling { get; private set; }

        public override ObjectType ObjectType
        {
            get { return ObjectType.StoneEater; }
        }

        // VIEW

        private StoneEaterView _view;

        // METHODS

        public override void SetCoords(CellCoords coords)
        {
            base.SetCoords(coords);
        }

        public void Move(List<CellCoords> path, Action onMoveFinished = null)
        {
            // IsMoving covers the whole animation and is cleared only in the view's finished
            // callback. CoInteract waits on this flag.
            IsMoving = true;
            _isFallable = false;

            Action onMoveAnimationFinished = () =>
            {
                IsMoving = false;

                if (onMoveFinished != null)
                    onMoveFinished();
            };

            // The last argument runs once per step: it saves the old cell, updates _coords, moves
            // the object in the ground model, then fires the signal with the new coordinates.
            _view.Move(path, onMoveAnimationFinished, coords =>
            {
                CellCoords fromCoords = _coords;
                _coords = coords;

                _groundModel.MoveObject(this, fromCoords, _coords);
                _stoneEaterMovedSignal.Fire(_coords);
            });
        }

        public void Interact(CellModel cell, Action<bool, bool> callback)
        {
            // The callback receives whether anything was interacted with and whether a move was
            // spent; only damaging a block counts as a move.
            CoInteract(cell, callback).Execute(_view);
        }

        public override void Fall(CellCoords coords, Action callback)
        {
            IsFalling = true;

            Action onFalled = () =>
            {
                IsFalling = false;

                if (callback != null)
                    callback();
            };

            base.Fall(coords, onFalled);

            // The signal fires right after the fall starts, not when it ends. IsFalling turns
            // false only inside onFalled.
            _stoneEaterFalledSignal.Fire(_coords);
        }

        public override TView GetView<TView>()
        {
            return _view as TView;
        }

        public override void SetView<TView>(TView view)
        {
            base.SetView(view);
            _view = view as StoneEaterView;
        }

        private System.Collections.IEnumerator CoInteract(CellModel cell, Action<bool, bool> callback)
        {
            IsInteracting = true;

            // Interact may arrive during a move. It waits frame by frame until IsMoving clears, so
            // it works from the final Coords.
            if (IsMoving)
            {
                while (IsMoving)
                    yield return new WaitForEndOfFrame();
            } 

            // True only when the target's row is one more than the eater's, for example eater at
            // row 4 and cell at row 5.
            _isFallable = cell.Coords.Row == Coords.Row + 1;

            bool isInteracted = false;
            bool madeMove = false;

            Action onInteractingFinished = () =>
            {
                if (callback != null)
                    callback(isInteracted, madeMove);

                IsInteracting = false;
            };

            BlockModel block = cell.GetObject<BlockModel>(ObjectType.Block);

            if (block != null)
            {
                // A block at level 0, or no remaining moves, ends the interaction with both flags
                // false.
                if (block.Level > 0 && _movesController.Moves > 0)
                {
                    Action onBited = () =>
                    {
                        // Damage is applied at the point the view calls onBited, before
                        // onInteractingFinished reports true and true.
                        block.TakeDamage(1, DamageContext.Default);

                        isInteracted = true;
                        madeMove = true;
                    };

                    yield return _view.CoBite(Coords, cell.Coords, onBited).Execute(_view);
                    onInteractingFinished();
                }
                else
                {
                    onInteractingFinished();
                }
            }
            else
            {
                // A treasure is looked up only when the cell has no block. Collecting it sets
                // isInteracted but not madeMove.
                TreasureModel treasure = cell.GetObject<TreasureModel>(ObjectType.Treasure);

                if (treasure != null)
                {
                    Action onBited = () =>
                    {
                        treasure.Collect();
                        isInteracted = true;
                    };

                    yield return _view.CoBite(Coords, cell.Coords, onBited).Execute(_view);
                    onInteractingFinished();
                }
                else
                {
                    BoosterModel booster = cell.GetObject<BoosterModel>(ObjectType.Booster);

                    // A booster that is already activated is treated like an empty cell.
                    if (booster != null && booster.IsActivated == false)
                    {
                        isInteracted = true;

                        if (booster.BoosterType == BoosterModel.Type.FirstAidKit)
                        {
                            _isFallable = cell.Coords.Row == Coords.Row + 1;

                            yield return _view.CoBite(Coords, cell.Coords, () =>
                            {
                                OnBoosterPreAnimaionFinished(booster, onInteractingFinished);
                            }).Execute(_view);
                        }
                        else
                        {
                            // Other boosters first move the eater onto the booster cell with
                            // fallability off, and the booster effect starts when that move ends.
                            _isFallable = false;

                            Move(new List<CellCoords>() { cell.Coords }, () =>
                            {
                                OnBoosterPreAnimaionFinished(booster, onInteractingFinished);
                            });
                        }
                    }
                    else
                    {
                        onInteractingFinished();
                    }
                }
            }
        }

        private void OnBoosterPreAnimaionFinished(BoosterModel booster, Action onInteractingFinished)
        {
            CoInteractWithBooster(booster, onInteractingFinished).Execute(_view);
        }

        /// <summary>
        /// Publishes the activation event, runs the effect for the type, then restores fallability
        /// and reports completion. A type without a case goes straight to that ending.
        /// </summary>
        private System.Collections.IEnumerator CoInteractWithBooster(BoosterModel booster, Action onInteractingFinished)
        {
            EventPublisher.Publish(new UserActivatedBooster(booster.BoosterType));

            switch (booster.BoosterType)
            {
                case BoosterModel.Type.Bomb:

                    yield return CoInteractWithBomb(booster).Execute(_view);

                    break;

                case BoosterModel.Type.FirstAidKit:

                    booster.TakeDamage(1, DamageContext.StoneEater);

                    break;

                case BoosterModel.Type.Pepper:

                    yield return CoInteractWithPepper(booster).Execute(_view);

                    break;

                case BoosterModel.Type.Perforator:

                    yield return CoInteractWithPerforator(booster).Execute(_view);

                    break;
            }

            _isFallable = true;

            onInteractingFinished();
        }

        private System.Collections.IEnumerator CoInteractWithBomb(BoosterModel booster)
        {
            IsBombing = true;

            booster.GetView<BoosterView>().Hide();

            yield return _view.CoBomb(() =>
            {
                booster.TakeDamage(1, DamageContext.StoneEater);
            }, () =>
            {
                IsBombing = false;
            }).Execute(_view);
        }

        private System.Collections.IEnumerator CoInteractWithPerforator(BoosterModel booster)
        {
            IsDrilling = true;

            booster.GetView<BoosterView>().Hide();
            // The perforator booster is damaged by 3 before drilling starts, and GetColumnUnder is
            // given 3 as its limit.
            booster.TakeDamage(3, DamageContext.StoneEater);

            var path = _groundModel.GetColumnUnder(Coords, 3);

            Action onFinished = () =>
            {
                IsDrilling = false;
            };

            Action<CellModel> onCellVisited = cellModel =>
            {
                // Each visited cell is damaged before the eater's coordinates move into it.
                cellModel.TakeDamage(3, 2);

                CellCoords fromCoords = _coords;
                _coords = cellModel.Coords;

                _groundModel.MoveObject(this, fromCoords, _coords);
                _stoneEaterMovedSignal.Fire(_coords);
            };

            yield return _view.CoDrill(path, Coords, onFinished, onCellVisited).Execute(_view);
        }

        private System.Collections.IEnumerator CoInteractWithPepper(BoosterModel booster)
        {
            IsPepper = true;

            booster.GetView<BoosterView>().Hide();
            // GetCellsForPepper is given 3 as its limit, like the perforator's column.
            var path = _groundModel.GetCellsForPepper(Coords, 3);

            Action onFinished = () =>
            {
                IsPepper = false;
            };

            Action<CellModel> onCellVisited = cellModel =>
            {
                CellCoords fromCoords = _coords;
                _coords = cellModel.Coords;

                _groundModel.MoveObject(this, fromCoords, _coords);
                _stoneEaterMovedSignal.Fire(_coords);
            };

            // Pepper damages its booster only when the view calls onEated, unlike the perforator,
            // which damages it before starting.
            Action onEated = () =>
            {
                booster.TakeDamage(3, DamageContext.StoneEater);
            };

            yield return _view.CoPepper(path, onCellVisited, onFinished, onEated).Execute(_view);
        }
    }
}
