/*
 * A stationary bug that takes hits without being destroyed, counts them in Moves, can fly back to
 * its default position and can later be collected. Setup clears Moves and ReadyToBeCollected and,
 * for bugs created during play, scales the bug in and starts its flare animation. Fly plays a
 * one-second jump and afterwards glows only if the bug has taken no hits and is not ready to be
 * collected. Collect fires the task and score checks and releases the item.
 */
using System;
using System.Collections;
using DG.Tweening;
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;
using Sounds;
using UnityEngine;
using Utils.Extensions.Coroutines;
using SkeletonAnimationWrapper = Utils.SkeletonAnimationWrapper;

namespace Match3.Items.Main.Bugs
{
    public class Bug : MainItem
    {
        [SerializeField] private SkeletonAnimationWrapper _animationWrapper;

        public override ItemId ItemId => ItemId.Bug;

        public override TaskId TaskId => TaskId.Bug;

        public override bool CanBeTargetForBonus => true;

        public override bool IsColorable => false;

        public override bool IsSelectable => false;

        public override bool IsMovable => false;

        public override bool IsSuperable => false;

        public override bool DoesLockSubstrates => false;

        public override bool IsMixerable => false;

        public int Moves { set; get; }

        public bool ReadyToBeCollected { set; get; }
        
        public void Collect()
        {
            _checkTaskForItem.Fire(this);
            _checkScoreForItem.Fire(this);
            Release();
        }

        /// <summary>
        /// Every hit, direct or near, only increments Moves and reports the bug as not finished, so
        /// damage never removes it.
        /// </summary>
        public override void DirectDamage(Action<IItem, bool, float> callback)
        {
            Moves++;
            callback(this, false, 0);
        }

        public override void NearDamage(Action<IItem, bool, float> callback)
        {
            Moves++;
            callback(this, false, 0);
        }

        public void Fly(Action callback)
        {
            CoFly(callback).Execute(this);
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);
            Moves = 0;
            ReadyToBeCollected = false;

            if (creatingMoment == CreatingMoment.Playing)
            {
                _animationWrapper.transform.localScale = new Vector3(0, 0, 1);
                // Plays the Flare clip directly, so this spawn flare has no glow sound, unlike
                // Flare().
                _animationWrapper.transform.DOScale(new Vector3(1,1,1), 0.4f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    _animationWrapper.Play("Flare");
                });
            }
        }

        private void Flare()
        {
            SoundsPlayer.Play(SoundId.BugGlow);
            _animationWrapper.Play("Flare");
        }

        /// <summary>
        /// The move tween and the Jump animation start together. The one-second wait matches the
        /// tween duration, so the glow check and the callback run only after the bug has arrived.
        /// </summary>
        private IEnumerator CoFly(Action callback)
        {
            SoundsPlayer.Play(SoundId.BugMove);
            transform.DOLocalMove(GetDefaultPosition(), 1f, false)
                .SetEase(Ease.InOutCubic);
            _animationWrapper.Play("Jump");
            yield return new WaitForSeconds(1f);
            
            if (Moves == 0 && !ReadyToBeCollected)
            {
                Flare();
            }
           
            callback();
        }
        
    }
}
