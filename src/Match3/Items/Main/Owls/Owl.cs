/*
 * Drives the visuals and damage handling of a colored, movable, selectable board piece that can
 * carry a super. Setup reads the color from the item model, sets the Simple super, and then either
 * plays the spawn sequence or idles. Selection, movement, hints and super effects are forwarded to
 * serialized child components. Damage runs as a coroutine that, for a Simple piece, fires the task
 * and score checks before reporting back, and then resets the inherited damage source to Classic.
 * Jump chains a jump-out, a snap to the default position and a jump-in, calling back once the
 * piece is hidden and again at the end.
 */
using Match3.Damage;
using Match3.Items.Components.ItemMovers;
using Match3.Items.Components.Supers;
using Match3.ItemsMoving;
using Scenes.Match3.Configs.Domain;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using Sounds;
using System;
using System.Collections;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using Zenject;
using SkeletonAnimationWrapper = Utils.SkeletonAnimationWrapper;

namespace Match3.Items.Main.Owls
{
    using DamageSource = global::Match3.Damage.DamageSource;
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    /// <summary>
    /// Colored match piece that can carry a super. Direct damage plays a death animation only while
    /// SuperId is Simple; otherwise it hands off at once.
    /// </summary>
    public class Owl : MainItem, Properties.IColorable, Properties.IMovable, Properties.ISelectable, Properties.ISuperable
    {
        /// <summary>
        /// Pool for the explosion effect shown when a super-carrying owl takes classic damage;
        /// Release is handed to each effect so it can return itself when its animation ends.
        /// </summary>
        [Inject]
        private readonly Match3.Items.Explosions.ExplosionsPool _explosionsPool;

        public const float JUMP_IN_ANIMATION_DURATION = 0.8f;

        /// <summary>
        /// Spine clip names; PlayAnimation treats only IDLE_ANIMATION specially, placing the
        /// skeleton at the local origin.
        /// </summary>
        private const string IDLE_ANIMATION = "Idle";
        private const string DEATH_ANIMATION = "Explode";
        private const string JUMP_IN_ANIMATION = "Spawn";
        private const string JUMP_OUT_ANIMATION = "JumpUp";

        [SerializeField]
        private SkeletonAnimationWrapper _animationWrapper;

        [SerializeField]
        private Mover _mover;

        [SerializeField]
        private Match3.Items.Components.Selectors.Selector _selector;

        /// <summary>
        /// Receives every SuperId change together with the current color.
        /// </summary>
        [SerializeField]
        private Super _super;

        [SerializeField]
        private Match3.Items.Components.Advices.Advice _advice;

        public override ItemId ItemId { get { return ItemId.Owl; } }

        public override Scenes.Match3.Tasks.TaskId TaskId { get { return Scenes.Match3.Tasks.TaskId.Owl; } }

        public override bool CanBeTargetForBonus { get { return true; } }

        public override bool IsColorable { get { return true; } }

        public override bool IsSelectable { get { return true; } }

        public override bool IsMovable { get { return true; } }

        public override bool IsSuperable { get { return true; } }

        public override bool DoesLockSubstrates { get { return false; } }

        public override bool IsMixerable { get { return false; } }

        public bool CanComposeMatch { get { return true; } }

        public Scenes.Match3.Items.ItemColor Color { get; private set; }

        public bool WillBeDestroyedInMatch { get { return true; } }

        public bool CanMoveToCenterOfMatch { get { return false; } }

        public SuperId SuperId { get; private set; }

        public void StartAdvice()
        {
            _advice.StartAdvice();
        }

        public void StopAdvice()
        {
            _advice.StopAdvice();
        }

        public override void DirectDamage(Action<IItem, bool, float> callback)
        {
            CoDamage(callback).Execute(this);
        }

        /// <summary>
        /// Adjacent damage never destroys an owl: it reports back at once with false and no delay.
        /// </summary>
        public override void NearDamage(Action<IItem, bool, float> callback)
        {
            callback.Invoke(this, false, 0f);
        }

        public void Select(bool value)
        {
            _selector.Select(value);
        }

        public void Move(MoveDataSequence moveDataSequence, Action onMoveFinished)
        {
            _mover.Move(moveDataSequence, onMoveFinished);
        }

        public void SetSuperId(SuperId superId, SuperIdChangingReason setReason)
        {
            SuperId = superId;

            // Only a Simple owl keeps its skeleton active.
            _animationWrapper.gameObject.SetActive(superId == SuperId.Simple);
            _super.SetSuperId(superId, setReason, Color);

            // Setting the initial Simple super during Setup must not count toward tasks, so
            // Initialize is excluded. Simple never counts either.
            if (setReason != SuperIdChangingReason.Initialize && superId != SuperId.Simple)
            {
                _checkTaskForItem.Fire(this);
            }
        }

        public void AnimateSuperLongExplosion()
        {
            _super.AnimateSuperLongExplosion();
        }

        public void AnimateTwoSuperLongCombination(IItem secondItem)
        {
            _super.AnimateTwoSuperLongCombination(secondItem);
        }

        public void Jump(Action callback, Action onHid)
        {
            CoJump(callback, onHid).Execute(this);
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);

            // Color is set before the super because SetSuperId passes Color on to _super.
            SetColor(_itemModel["ItemColor"].ToEnum<ItemColor>());
            SetSuperId(SuperId.Simple, SuperIdChangingReason.Initialize);

            // Pieces created during play get the jump-in sequence; others just idle, which
            // SetColor has already started.
            if (creatingMoment == CreatingMoment.Playing)
            {
                CoJumpIn().Execute(this);
            }
            else
            {
                PlayAnimation(IDLE_ANIMATION);
            }
        }

        private IEnumerator CoJump(Action callback, Action onHid)
        {
            // StartCoroutine makes this wait for the jump-out to finish; onHid may be null, but
            // callback must not be.
            yield return StartCoroutine(CoJumpOut());
            onHid?.Invoke();
            // The owl is put back at its default position between the two animations.
            transform.localPosition = GetDefaultPosition();
            yield return CoJumpIn().Execute(this);
            callback.Invoke();
        }

        private IEnumerator CoJumpOut()
        {
            SoundsPlayer.Play(SoundId.OwlMove);
            PlayAnimation(JUMP_OUT_ANIMATION);
            yield return new WaitForSeconds(_animationWrapper.GetDuration(JUMP_OUT_ANIMATION));
            PlayAnimation(IDLE_ANIMATION);
        }

        private IEnumerator CoJumpIn()
        {
            SoundsPlayer.Play(SoundId.OwlApp);
            PlayAnimation(JUMP_IN_ANIMATION);
            // The wait follows the Spine clip's own length, not JUMP_IN_ANIMATION_DURATION.
            yield return new WaitForSeconds(_animationWrapper.GetDuration(JUMP_IN_ANIMATION));
            PlayAnimation(IDLE_ANIMATION);
            Flare();
        }

        private void PlayAnimation(string animationName)
        {
            // Every clip except Idle moves the skeleton to local z = -360, and Idle puts it back
            // at the origin; for example, Explode plays at (0, 0, -360).
            var jumpOutRotation = Vector3.zero.SetZ(-360);
            _animationWrapper.transform.localPosition = animationName
                == IDLE_ANIMATION ? Vector3.zero : jumpOutRotation;
            _animationWrapper.Play(animationName, false);
        }

        private IEnumerator CoDamage(Action<IItem, bool, float> callback)
        {
            // Task and score fire 0.99 s into the death clip, and the callback gets the rest of
            // the clip as its delay. With a 1.5 s clip, the delay passed is 0.51 s.
            if (SuperId == SuperId.Simple)
            {
                var animationDuration = _animationWrapper.GetDuration(DEATH_ANIMATION);
                PlayAnimation(DEATH_ANIMATION);
                SoundsPlayer.Play(SoundId.OwlFly);
                yield return new WaitForSeconds(0.99f);
                _checkTaskForItem.Fire(this);
                _checkScoreForItem.Fire(this);
                var remainingTime = animationDuration - 0.99f;
                callback.Invoke(this, true, remainingTime);
            }
            else
            {
                // The pooled explosion shows only for classic damage to a super other than
                // SuperLong, using the owl's Position and Color.
                if (SuperId != SuperId.SuperLong && _damageSource == DamageSource.Classic)
                {
                    var explosion = _explosionsPool.Get();
                    explosion.Animate(Position, ItemId.Tile, Color, _explosionsPool.Release);
                }

                callback.Invoke(this, true, 0f);
            }

            // Runs after either branch, so a non-classic damage source set on the item applies to
            // one damage only.
            _damageSource = DamageSource.Classic;
        }

        private void SetColor(ItemColor itemColor)
        {
            Color = itemColor;
            PlayAnimation(IDLE_ANIMATION);
            // The skin name is the color's FastToString text.
            _animationWrapper.SkeletonAnimation.Skeleton.SetSkin(itemColor.FastToString());
        }

        private static void Flare()
        {
            SoundsPlayer.Play(SoundId.OwlGlow);
        }
    }
}
