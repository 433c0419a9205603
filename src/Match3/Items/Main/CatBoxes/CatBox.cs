/*
 * An inert field item with no task that is never a bonus target and ignores every hit by reporting
 * itself as not finished. Setup starts its Idle skeleton animation, and AnimateCatGeneration plays
 * the SpawnCat animation on request.
 */
using System;
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;
using UnityEngine;
using SkeletonAnimationWrapper = Utils.SkeletonAnimationWrapper;

namespace Match3.Items.Main.CatBoxes
{
    public class CatBox : MainItem
    {
        [SerializeField] private SkeletonAnimationWrapper _animationWrapper;
        
        public override ItemId ItemId => ItemId.CatBox;

        public override TaskId TaskId => TaskId.None;

        public override bool CanBeTargetForBonus => false;

        public override bool IsColorable => false;

        public override bool IsSelectable => false;

        public override bool IsMovable => false;

        public override bool IsSuperable => false;
        
        public override bool DoesLockSubstrates => false;

        public override bool IsMixerable => false;

        /// <summary>
        /// Direct and near hits take the same path, so no kind of damage changes or removes the
        /// box.
        /// </summary>
        public override void DirectDamage(Action<IItem, bool, float> callback)
        {
            callback(this, false, 0);
        }

        public override void NearDamage(Action<IItem, bool, float> callback)
        {
            callback(this, false, 0);
        }

        public void AnimateCatGeneration()
        {
            _animationWrapper.Play("SpawnCat");
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);
            _animationWrapper.Play("Idle");
        }
    }
}
