/*
 * Renders one segment of a dragon blocker, a chain of cells whose models hold Prev and Next links;
 * the segment with no Prev is the head. Any hit on a segment reports back at once and then asks
 * the shared DragonController to damage the dragon, so which segment is removed is up to the
 * controller. Setup parses the segment's model, picks the head or tail animation and turns the
 * sprite away from its neighbour. Move tweens the segment to its default position.
 */
using System;
using DG.Tweening;
using Match3.Models.Seasons.Levels.Rows.Cells.Items.Dragons;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;
using UnityEngine;
using Utils.Extensions;

namespace Match3.Items.Blockers.Dragons
{
    public class Dragon : Item
    {
        [SerializeField] private tk2dSpriteAnimator _animator;

        public override ItemId ItemId => ItemId.Dragon;
        public override TaskId TaskId => TaskId.Dragon;
        public override bool CanBeTargetForBonus => true;
        public DragonModel DragonModel { get; private set; }
        public DragonController DragonController { get; set; }
        /// <summary>
        /// Valid only after Setup has created DragonModel.
        /// </summary>
        public bool IsHead => DragonModel.Prev == null;

        /// <summary>
        /// The callback always gets false; DragonController must already be assigned by the
        /// controller's InitializeParts.
        /// </summary>
        public override void DirectDamage(Action<IItem, bool, float> callback)
        {
            callback(this, false, 0f);
            DragonController.DamageDragon();
        }

        public override void NearDamage(Action<IItem, bool, float> callback)
        {
            callback(this, false, 0f);
            DragonController.DamageDragon();
        }

        public override void Destroy()
        {
            // Only the head fires the task and score signals, so removing other segments never
            // triggers them.
            if (IsHead)
            {
                _checkTaskForItem.Fire(this);
                _checkScoreForItem.Fire(this);
            }
            // The animator was paused in Setup; resuming plays the segment's clip during the 0.6 s
            // before the item is released.
            _animator.Resume();
            ReleaseItemAfterDelay(0.6f);
        }

        public void Move()
        {
            // Lifts the animator to local z -2 for the 0.4 s tween and restores -1 when it
            // completes.
            _animator.transform.SetLocalZ(-2f);
            transform.DOLocalMove(GetDefaultPosition(), 0.4f).SetEase(Ease.OutSine).OnComplete(new TweenCallback(delegate
            {
                _animator.transform.SetLocalZ(-1f);
            }));
        }

        /// <summary>
        /// Checks in order: target below in rows gives 0°, higher column 90°, lower row 180°, lower
        /// column -90°. E.g. same row, column + 1 gives 90°; equal coordinates leave the rotation
        /// unchanged.
        /// </summary>
        public void TurnAway(Coords targetCoords)
        {
            if (targetCoords.Row > Coords.Row)
            {
                transform.localRotation = Quaternion.identity;
                return;
            }
            if (targetCoords.Column > Coords.Column)
            {
                transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
                return;
            }
            if (targetCoords.Row < Coords.Row)
            {
                transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
                return;
            }
            if (targetCoords.Column < Coords.Column)
            {
                transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
            }
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);
            // Each segment parses its own Data block into a DragonModel carrying the coordinates
            // of its neighbours.
            DragonModel = new DragonModel(new JsonObject.JSON(_itemModel["Data"]));
            transform.localRotation = Quaternion.identity;
            string animationName = (!IsHead) ? "DragonTail" : "DragonHead";
            // Stop, Play, then Pause holds the chosen clip still until Destroy resumes it.
            _animator.Stop();
            _animator.Play(animationName);
            _animator.Pause();
            if (IsHead)
            {
                // The head flips its sprite vertically and faces away from Next; a lone head with
                // no Next keeps the identity rotation.
                _animator.GetComponent<tk2dSprite>().FlipY = true;
                if (DragonModel.Next != null)
                {
                    TurnAway(DragonModel.Next.Coords);
                }
            }
            else
            {
                _animator.GetComponent<tk2dSprite>().FlipY = false;
                // Tail segments face away from Prev, which exists whenever IsHead is false.
                TurnAway(DragonModel.Prev.Coords);
            }
            if (creatingMoment == CreatingMoment.Playing)
            {
                // Segments created during play grow from zero scale to full over 0.45 s with an
                // OutBack ease.
                _animator.transform.localScale = new Vector3(0f, 0f, 1f);
                _animator.transform.DOScale(1f, 0.45f).SetEase(Ease.OutBack);
            }
        }
    }
}
