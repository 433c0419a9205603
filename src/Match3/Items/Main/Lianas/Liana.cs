/*
 * A liana that any single hit destroys. It is built on Item rather than MainItem, so it declares
 * none of the main-item flags. Setup shows its static sprite at once or, for lianas created during
 * play, plays the Spawn skeleton animation with a sound and shows the sprite when the animation
 * ends.
 */
using System;
using Match3.Mechanics.Lianas;
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;
using Sounds;
using Spine;
using UnityEngine;
using SkeletonAnimationWrapper = Utils.SkeletonAnimationWrapper;

namespace Match3.Items.Main.Lianas
{
    public class Liana : Item
    {
        [SerializeField] private SkeletonAnimationWrapper _animator;
        [SerializeField] private tk2dSprite _sprite;

        public override ItemId ItemId => ItemId.Liana;

        public override TaskId TaskId => TaskId.Liana;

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

            if (creatingMoment != CreatingMoment.Playing)
            {
                _sprite.gameObject.SetActive(true);
                _animator.gameObject.SetActive(false);
                return;
            }

            PlayAnimation("Spawn", () => { _sprite.gameObject.SetActive(true); });

            SoundsPlayer.Play(SoundId.Liana);
        }

        /// <summary>
        /// Break plays with an empty callback, so the sprite stays hidden afterwards. The static
        /// LianaMechanic.DestroyedLianasCount goes up by one for every destroyed liana, and the
        /// liana then reports itself finished with 0.3 for the float argument.
        /// </summary>
        private void Damage(Action<IItem, bool, float> callback)
        {
            PlayAnimation("Break", () => { });
            _checkScoreForItem.Fire(this);
            _checkTaskForItem.Fire(this);

            LianaMechanic.DestroyedLianasCount++;
            
            callback(this, true, 0.3f);
        }
        
        /// <summary>
        /// Swaps the sprite for the skeleton and plays the clip once without looping. When the clip
        /// completes, the skeleton is hidden before callback runs.
        /// </summary>
        private void PlayAnimation(string animationName, Action callback)
        {
            _sprite.gameObject.SetActive(false);
            _animator.gameObject.SetActive(true);
            TrackEntry trackEntry = _animator.Play(animationName, false);

            trackEntry.Complete += entry =>
            {
                _animator.gameObject.SetActive(false);
                callback();
            };
        }
    }
}
