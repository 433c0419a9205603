/*
 * Drives a colorless, movable, selectable piece that glows at random intervals while idle and is
 * destroyed by any direct hit. Setup clears the destroyed flag and starts the idle loop. CoDamage
 * raises the flag, plays the destroy clip, and then reports to task, score and the caller.
 * Selection, movement and hints are forwarded to child components.
 */
using Match3.Damage;
using Match3.Items.Components.ItemMovers;
using Match3.ItemsMoving;
using Scenes.Match3.Configs.Domain;
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;
using Sounds;
using System;
using System.Collections;
using UnityEngine;
using Utils.Extensions.Coroutines;
using SkeletonAnimationWrapper = Utils.SkeletonAnimationWrapper;

namespace Match3.Items.Main.Runes
{
    public class Rune : MainItem, Properties.IMovable, Properties.ISelectable
    {
        [SerializeField]
        private SkeletonAnimationWrapper _animationWrapper;

        [SerializeField]
        private Match3.Items.Components.Selectors.Selector _selector;

        [SerializeField]
        private Mover _mover;

        [SerializeField]
        private Match3.Items.Components.Advices.Advice _advice;

        /// <summary>
        /// Kept so OnDisable can stop the loop; each Setup starts a new one.
        /// </summary>
        private Coroutine _idleCoroutine;

        private bool _isDestroyed;

        public override ItemId ItemId { get { return ItemId.Rune; } }

        public override Scenes.Match3.Tasks.TaskId TaskId { get { return Scenes.Match3.Tasks.TaskId.Rune; } }

        public override bool CanBeTargetForBonus { get { return true; } }

        public override bool IsColorable { get { return false; } }

        public override bool IsSelectable { get { return true; } }

        public override bool IsMovable { get { return true; } }

        public override bool IsSuperable { get { return false; } }

        public override bool DoesLockSubstrates { get { return false; } }

        public override bool IsMixerable { get { return true; } }

        public void StartAdvice()
        {
            _advice.StartAdvice();
        }

        public void StopAdvice()
        {
            _advice.StopAdvice();
        }

        public void Select(bool value)
        {
            _selector.Select(value);
        }

        public void Move(MoveDataSequence moveDataSequence, Action onMoveFinished)
        {
            _mover.Move(moveDataSequence, onMoveFinished);
        }

        public override void DirectDamage(Action<IItem, bool, float> callback)
        {
            CoDamage(callback).Execute(this);
        }

        public override void NearDamage(Action<IItem, bool, float> callback)
        {
            // Neighbouring damage leaves a rune untouched.
            callback.Invoke(this, false, 0f);
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);

            // Must be cleared before the loop starts, or the loop would end after its first wait.
            _isDestroyed = false;
            _animationWrapper.Play("Idle", false);
            _idleCoroutine = CoIdle().Execute(this);
        }

        private IEnumerator CoIdle()
        {
            while (true)
            {
                // Each pause is drawn anew between 1.5 and 4 s.
                yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 4f));

                if (!_isDestroyed)
                {
                    _animationWrapper.Play("Glow", false);
                }
                else
                {
                    // The flag is checked only after a pause, so the loop can run up to 4 s past
                    // the hit before it ends.
                    break;
                }
            }
        }

        private void OnDisable()
        {
            if (_idleCoroutine != null)
            {
                _idleCoroutine.StopExecuting(this);
            }
        }

        private IEnumerator CoDamage(Action<IItem, bool, float> callback)
        {
            // Set first so a pending glow cannot start over the Destroy clip.
            _isDestroyed = true;
            SoundsPlayer.Play(SoundId.RuneDestroy);
            _animationWrapper.Play("Destroy", false);
            // Task and score fire after 0.7 s, then the callback gets true with no further delay.
            yield return new WaitForSeconds(0.7f);
            _checkTaskForItem.Fire(this);
            _checkScoreForItem.Fire(this);
            callback.Invoke(this, true, 0f);
        }
    }
}
