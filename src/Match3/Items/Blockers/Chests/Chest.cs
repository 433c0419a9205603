/*
 * Implements a multi-level chest blocker that loses one level on every direct or neighbouring hit.
 * Each hit swaps the static sprite for a skeleton hit animation named after the current level. A
 * coroutine then switches back to the static sprite for the new level once the animation's
 * duration has passed, unless the chest has reached level zero. The sound depends on the level
 * left, and the callback receives true with the animation length only when no levels remain.
 */
using System;
using System.Collections;
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;
using Sounds;
using DrareRen.Match3;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using SkeletonAnimationWrapper = Utils.SkeletonAnimationWrapper;

namespace Match3.Items.Blockers.Chests
{
    public class Chest : Item
    {
        [SerializeField] private SkeletonAnimationWrapper _skeletonAnimationWrapper;
        [SerializeField] private tk2dSprite _sprite;
        /// <summary>
        /// Starts from the model's Level and selects both the hit animation name and the static
        /// sprite name.
        /// </summary>
        private int _level;
        private Coroutine _waitCoroutine;

        public override ItemId ItemId => ItemId.Chest;
        public override TaskId TaskId => TaskId.None;
        public override bool CanBeTargetForBonus => true;

        public override void DirectDamage(Action<IItem, bool, float> callback)
        {
            Damage(callback);
        }

        public override void NearDamage(Action<IItem, bool, float> callback)
        {
            Damage(callback);
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);
            _level = _itemModel["Level"].ToInt();
            SwitchState(ChestState.Static);
        }

        private void Damage(Action<IItem, bool, float> callback)
        {
            SwitchState(ChestState.Animation);
            // Built from the level before the decrement, e.g. level 3 plays State3_Hit and then
            // shows chest_2.
            var animationName = "State" + _level + "_Hit";
            _skeletonAnimationWrapper.Play(animationName);
            // A hit during a running animation cancels the old wait, so it cannot switch to static
            // partway through the new animation.
            if (_waitCoroutine != null)
            {
                _waitCoroutine.StopExecuting(this);
            }
            var waitTime = _skeletonAnimationWrapper.GetDuration(animationName);
            _waitCoroutine = CoWaitAndSwitchToStatic(waitTime).Execute(this);
            // Decremented only after the animation name and wait time are fixed, so the later
            // switch back shows the reduced level's sprite.
            --_level;
            _itemLevelHasBeenDecreased.Fire();
            // Switches on the level left after the hit, e.g. 3 to 2 plays ChestKeyBreak; a level
            // of 3 or more left plays no sound.
            switch (_level)
            {
                case 2:
                    SoundsPlayer.Play(SoundId.ChestKeyBreak);
                    break;
                case 1:
                    SoundsPlayer.Play(SoundId.ChestOpen);
                    break;
                case 0:
                    SoundsPlayer.Play(SoundId.ChestBreak);
                    break;
            }
            if (_level > 0)
            {
                callback(this, false, 0f);
            }
            else
            {
                callback(this, true, waitTime);
            }
        }

        private IEnumerator CoWaitAndSwitchToStatic(float pause)
        {
            yield return new WaitForSeconds(pause);
            // At level zero the skeleton object stays visible after the last hit instead of
            // switching back.
            if (_level > 0)
            {
                SwitchState(ChestState.Static);
            }
        }

        /// <summary>
        /// Exactly one of the sprite object and the skeleton object is active after this call.
        /// </summary>
        private void SwitchState(ChestState chestState)
        {
            var isStatic = chestState == ChestState.Static;
            _sprite.gameObject.SetActive(isStatic);
            _skeletonAnimationWrapper.gameObject.SetActive(!isStatic);
            if (isStatic)
            {
                _sprite.SetSprite("chest_" + _level);
            }
        }
    }
}
