/*
 * Animates an item along a precomputed path of board coordinates and reports completion through a
 * callback. Move stores the callback, sets the item's logical Coords to the final step at once,
 * then builds one DOTween sequence from the steps. Classic steps slide at a speed scaled by
 * distance; portal steps shrink out, jump and grow back in. When the whole sequence ends,
 * OnMoveComplete plays the "ItemFallAnimation" clip and then invokes the stored callback.
 */
using System;
using Match3.ItemsMoving;
using DG.Tweening;
using Scenes.Match3.Fields;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Zenject;

namespace Match3.Items.Components.ItemMovers
    {
    using MovingType = global::Match3.ItemsMoving.MovingType;

        public class Mover : MonoBeh
        {
            [SerializeField] private Animation _animation;
            [SerializeField] private Item _item;

            /// <summary>
            /// Holds only the latest callback, so a second Move started before the first finishes
            /// makes both sequences end by calling the newer one.
            /// </summary>
            private Action _onMoveFinished;

            public void Move(MoveDataSequence moveSequence, Action onMoveFinished)
            {
                _onMoveFinished = onMoveFinished;
                
                // Coords jumps to the last step before any tween plays, so board logic sees the
                // destination while the sprite is still moving; Data must hold at least one step.
                _item.Coords = moveSequence.Data[moveSequence.Data.Count - 1].Coords;
                Sequence tween = DOTween.Sequence().SetEase(Ease.Linear);
                
                for (var i = 0; i < moveSequence.Data.Count; i++)
                {
                    Coords movementtCoords = moveSequence.Data[i].Coords;
                    Vector3 currentTargetPos = ItemsPositions.GetPosition(movementtCoords, _item.ItemId);
                    
                    Vector3 prevPosition;
                    // The first step starts from the live transform position; later steps start
                    // from the previous step's target, because none of the tweens has run yet
                    // while the sequence is being built.
                    if (i > 0)
                        prevPosition = ItemsPositions.GetPosition(moveSequence.Data[i - 1].Coords, _item.ItemId);
                    else
                        prevPosition = transform.position;

                    switch (moveSequence.Data[i].MovingType)
                    {
                        case MovingType.Classic:

                            // Duration is 0.1 s per 0.7 world units: a 1.4-unit hop gives dist 2
                            // and a 0.2 s tween, so speed stays constant whatever the step length.
                            var dist = Vector2.Distance(prevPosition, currentTargetPos) / 0.7f;
                            
                            tween.Append(transform.DOMove(currentTargetPos, 0.1f * dist).SetEase(Ease.Linear));
                            
                            break;

                        case MovingType.Portal:

                            // Drops 0.35 below the start while scaling to zero over 0.05 s, snaps
                            // to 0.35 above the target, waits 0.1 s, then slides down while
                            // scaling back to one: 0.2 s in total whatever the distance.
                            var longJumpSequence = DOTween.Sequence();
                            longJumpSequence.Append(transform.
                                DOMove(prevPosition.AddY(-0.35f), 0.05f));
                            longJumpSequence.Join(transform.
                                DOScale(new Vector3(0, 0, 1), 0.05f));
                            longJumpSequence.AppendCallback(() => transform.position = currentTargetPos.AddY(0.35f));
                            longJumpSequence.AppendInterval(0.1f);
                            longJumpSequence.Append(transform.DOMove(currentTargetPos, 0.05f));
                            longJumpSequence.Join(transform.DOScale(Vector3.one, 0.05f));
                            tween.Append(longJumpSequence);

                            break;
                    }
                }

                // Appended after every step, so the landing clip and the callback fire once per
                // Move, after the last step.
                tween.AppendCallback(OnMoveComplete);
                tween.Play();
            }

            private void OnMoveComplete()
            {
                _animation.Play("ItemFallAnimation");
                OnMoveFinished();
            }

            private void OnMoveFinished()
            {
                _onMoveFinished();
            }
        }
}
