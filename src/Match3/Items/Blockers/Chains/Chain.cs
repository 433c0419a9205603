/*
 * Implements a two-level chain blocker that only direct hits wear down, each hit playing a break
 * animation and sound and lowering the level read from the item model at setup. Neighbouring
 * damage reports back at once with no effect. Each direct hit restarts the damage coroutine, so a
 * new hit cuts short the wait started by the previous one.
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

namespace Match3.Items.Blockers.Chains
{
    public class Chain : Item
    {
        [SerializeField] private tk2dSpriteAnimator _animator;

        private int _level;
        private Coroutine _coroutine;

        public override ItemId ItemId => ItemId.Chain;
        public override TaskId TaskId => TaskId.None;
        public override bool CanBeTargetForBonus => true;

        public override void DirectDamage(Action<IItem, bool, float> callback)
        {
            // Stopping the running coroutine keeps its pending switch to idle_1 from overriding
            // the break animation of this new hit.
            if (_coroutine != null)
            {
                _coroutine.StopExecuting(ExecutingSpace.Local);
            }
            _coroutine = CoDamage(callback).Execute(ExecutingSpace.Local);
        }

        public override void NearDamage(Action<IItem, bool, float> callback)
        {
            callback(this, false, 0f);
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);
            _level = _itemModel["Level"].ToInt();
            _animator.Play("idle_" + _level);
        }

        private IEnumerator CoDamage(Action<IItem, bool, float> callback)
        {
            // Fires on every direct hit, even when the level is already zero and nothing else
            // happens.
            _itemLevelHasBeenDecreased.Fire();
            switch (_level)
            {
                case 2:
                    _animator.Play("break_2");
                    SoundsPlayer.Play(SoundId.ChainDestroy2);
                    _level--;
                    callback(this, false, 0f);
                    // Waits 17/30 s (about 0.567 s) before showing the level-1 idle animation; the
                    // callback has already been invoked with false and zero.
                    yield return new WaitForSeconds(17f / 30f);
                    _animator.Play("idle_1");
                    break;
                case 1:
                    _animator.Play("break_1");
                    SoundsPlayer.Play(SoundId.ChainDestroy1);
                    // On the last level the callback gets true and the same 17/30 s delay, and the
                    // level drops to 0 only after the callback returns.
                    callback(this, true, 17f / 30f);
                    _level--;
                    break;
                default:
                    // Level 0 or any other value plays nothing and never invokes the callback.
                    yield break;
            }
        }
    }
}
