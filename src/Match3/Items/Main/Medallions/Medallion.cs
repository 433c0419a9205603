/*
 * A movable, selectable medallion whose type, read from the item model, names its idle and break
 * animations. Selection, movement and hints are passed on to serialized components. Direct and
 * near hits share one coroutine that fires the task and score checks and the destroy sound at
 * once, plays the break clip, waits half a second and then reports the medallion finished, so a
 * single hit always destroys it.
 */
using System;
using System.Collections;
using Match3.Items.Components.Advices;
using Match3.Items.Components.ItemMovers;
using Match3.Items.Components.Selectors;
using Match3.Items.Properties;
using Match3.ItemsMoving;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Main.Medallions;
using Scenes.Match3.Tasks;
using Sounds;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;

namespace Match3.Items.Main.Medallions
{
    using IMovable = global::Match3.Items.Properties.IMovable;
    using ISelectable = global::Match3.Items.Properties.ISelectable;

    public class Medallion : MainItem, IMovable, ISelectable
    {
        [SerializeField] private tk2dSpriteAnimator _animator;
        [SerializeField] private Selector _selector;
        [SerializeField] private Mover _mover;
        [SerializeField] private Advice _advice;

        /// <summary>
        /// Set in Setup and read again by CoDamage to choose the break clip, so Setup must run
        /// before any damage.
        /// </summary>
        private MedallionId _medallionId;
        
        public override ItemId ItemId => ItemId.Medallion;

        public override TaskId TaskId => TaskId.Medallion;

        public override bool CanBeTargetForBonus => true;

        public override bool IsColorable => false;

        public override bool IsSelectable => true;

        public override bool IsMovable => true;

        public override bool IsSuperable => false;

        public override bool DoesLockSubstrates => false;

        public override bool IsMixerable => true;

        public void Select(bool value)
        {
            _selector.Select(value);
        }

        public void StartAdvice()
        {
            _advice.StartAdvice();
        }

        public void StopAdvice()
        {
            _advice.StopAdvice();
        }

        public void Move(MoveDataSequence moveDataSequence, Action onMoveFinished)
        {
            _mover.Move(moveDataSequence, onMoveFinished);
        }

        public override void DirectDamage(Action<IItem, bool, float> callback)
        {
            CoDamage(callback).Execute(ExecutingSpace.Local);
        }

        public override void NearDamage(Action<IItem, bool, float> callback)
        {
            CoDamage(callback).Execute(ExecutingSpace.Local);
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);
            
            _medallionId = _itemModel["MedallionType"].ToEnum<MedallionId>();
            // Clip names are built from the lower-cased enum name, so every MedallionId in use
            // needs matching idle_ and break_ clips in the animator.
            var idleAnimationName = $"idle_{_medallionId.ToString().ToLower()}";
            _animator.Play(idleAnimationName);
        }
        
        private IEnumerator CoDamage(Action<IItem, bool, float> callback)
        {
            _checkTaskForItem.Fire(this);
            _checkScoreForItem.Fire(this);
            SoundsPlayer.Play(SoundId.MedallionDestroy);
            var breakAnimationName = $"break_{_medallionId.ToString().ToLower()}";
            _animator.Play(breakAnimationName);
            // The callback runs only after the half-second wait, with just under 0.2 for the float
            // argument.
            yield return new WaitForSeconds(0.5f);
            callback(this, true, 0.19999999f);
        }
    }
}
