/*
 * Drives a colored board piece that counts in matches but is never removed by them or by damage.
 * Each direct hit only raises MovesCount, which Setup resets to zero. Removal happens through
 * Collect, which plays the exit clip, fires the task and score checks, releases the item and then
 * calls back. Jump plays a fixed-length jump-out, returns to the default position, plays the spawn
 * clip, and calls back at both stages.
 */
using Match3.Damage;
using Match3.ItemsMoving;
using Scenes.Match3.Configs.Domain;
using Scenes.Match3.Items;
using Sounds;
using System;
using System.Collections;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using SkeletonAnimationWrapper = Utils.SkeletonAnimationWrapper;

namespace Match3.Items.Main.Parrots
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class Parrot : MainItem, Properties.IColorable
    {
        [SerializeField]
        private SkeletonAnimationWrapper _animationWrapper;

        public override ItemId ItemId { get { return ItemId.Parrot; } }

        public override Scenes.Match3.Tasks.TaskId TaskId { get { return Scenes.Match3.Tasks.TaskId.Parrot; } }

        public override bool CanBeTargetForBonus { get { return true; } }

        public override bool IsColorable { get { return true; } }

        public override bool IsSelectable { get { return false; } }

        public override bool IsMovable { get { return false; } }

        public override bool IsSuperable { get { return false; } }

        public override bool DoesLockSubstrates { get { return false; } }

        public override bool IsMixerable { get { return false; } }

        public ItemColor Color { get; private set; }

        public bool CanComposeMatch { get { return true; } }

        public bool WillBeDestroyedInMatch { get { return false; } }

        public bool CanMoveToCenterOfMatch { get { return false; } }

        public int MovesCount { get; set; }

        public override void DirectDamage(Action<IItem, bool, float> callback)
        {
            // Direct damage is counted rather than applied: a parrot hit twice has MovesCount 2
            // and still reports false with no delay.
            MovesCount++;
            callback.Invoke(this, false, 0f);
        }

        public override void NearDamage(Action<IItem, bool, float> callback)
        {
            callback.Invoke(this, false, 0f);
        }

        public void Collect(Action onCollected)
        {
            SoundsPlayer.Play(SoundId.ParrotFly);
            CoCollect(onCollected).Execute(this);
        }

        public void Jump(Action onJumpOutFinished, Action onJumpFinished)
        {
            CoJump(onJumpOutFinished, onJumpFinished).Execute(this);
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);

            SetColor(_itemModel["ItemColor"].ToEnum<ItemColor>());
            MovesCount = 0;

            // Only pieces created during play get the spawn animation; otherwise Setup starts no
            // clip.
            if (creatingMoment == CreatingMoment.Playing)
            {
                CoJumpIn().Execute(this);
            }
        }

        private void SetColor(ItemColor color)
        {
            Color = color;
            _animationWrapper.SetSkin(color.FastToString());
        }

        private IEnumerator CoCollect(Action onCollected)
        {
            _animationWrapper.Play("Explode", false);
            // Task and score fire 1 s into the Explode clip, and the item is released 0.333 s
            // later, about 1.333 s in total, before onCollected runs.
            yield return new WaitForSeconds(1f);
            _checkTaskForItem.Fire(this);
            _checkScoreForItem.Fire(this);
            yield return new WaitForSeconds(0.333f);
            Release();
            onCollected.Invoke();
        }

        private IEnumerator CoJump(Action onJumpOutFinished, Action onJumpFinished)
        {
            // The skeleton sits at z = -360 for the whole jump and is set back to local z 0 only
            // after the jump-in.
            _animationWrapper.transform.SetZ(-360);
            yield return CoJumpOut().Execute(this);
            // The parrot returns to its default position between the two clips; neither callback
            // may be null.
            SetToDefaultPosition();
            onJumpOutFinished.Invoke();
            yield return CoJumpIn().Execute(this);
            _animationWrapper.transform.SetLocalZ(0);
            onJumpFinished.Invoke();
        }

        private IEnumerator CoJumpOut()
        {
            SoundsPlayer.Play(SoundId.ParrotMove);
            _animationWrapper.Play("Jump", false);
            // Both jump waits are fixed, 0.833 s here and 0.8 s for Spawn, rather than read from
            // the clip.
            yield return new WaitForSeconds(0.833f);
        }

        private IEnumerator CoJumpIn()
        {
            SoundsPlayer.Play(SoundId.ParrotApp);
            _animationWrapper.Play("Spawn", false);
            yield return new WaitForSeconds(0.8f);
        }
    }
}
