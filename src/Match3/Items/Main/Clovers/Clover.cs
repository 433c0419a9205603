/*
 * A fixed clover that locks substrates and has up to five levels: each hit adds a stone overlay
 * until the last hit breaks it. Setup reads the level from the model and shows one stone for each
 * level lost below MAX_LEVEL. Direct and near hits share one coroutine that plays the stone or
 * break animations, fires the task and score checks, and reports whether the clover is finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;
using Sounds;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;

namespace Match3.Items.Main.Clovers
{
    public class Clover : MainItem
    {
        private const int MAX_LEVEL = 5;

        [SerializeField] private tk2dSpriteAnimator _animator;
        [SerializeField] private tk2dSprite _sprite;
        [SerializeField] private tk2dSpriteAnimator _flareAnimator;
        /// <summary>
        /// Stone overlays in the order they appear. Damage from level 5 reaches index 3, so the
        /// list needs at least four entries.
        /// </summary>
        [SerializeField] private List<tk2dSpriteAnimator> _stones = new List<tk2dSpriteAnimator>();

        private int _level;

        public override ItemId ItemId => ItemId.Clover;

        public override TaskId TaskId => TaskId.Clover;

        public override bool CanBeTargetForBonus => true;

        public override bool IsColorable => false;

        public override bool IsSelectable => false;

        public override bool IsMovable => false;

        public override bool IsSuperable => false;

        public override bool DoesLockSubstrates => true;

        public override bool IsMixerable => false;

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
            _level = _itemModel["Level"].ToInt();

            for (var i = 0; i < _stones.Count; i++)
            {
                // Shows MAX_LEVEL - _level stones; for example, level 3 turns on stones 0 and 1.
                _stones[i].gameObject.SetActive(MAX_LEVEL - _level > i);
            }

            // The flare animator hides itself each time one of its clips finishes.
            _flareAnimator.AnimationCompleted = OnAnimationFinished;

            _sprite.gameObject.SetActive(true);
            _animator.gameObject.SetActive(false);
        }

        private IEnumerator CoDamage(Action<IItem, bool, float> callback)
        {
            _level--;
            if (_level > 0)
            {
                // The level just lost picks the next stone. Going from level 3 to 2 turns on index
                // 5 - 2 - 1 = 2, the third stone, which matches the count Setup would show for
                // level 2. A starting level above MAX_LEVEL would give a negative index.
                var stoneAnimator = _stones[MAX_LEVEL - _level - 1];
                stoneAnimator.gameObject.SetActive(true);
                stoneAnimator.Play("stone_appear");
                SoundsPlayer.Play(SoundId.CloverDamage);
                yield return new WaitForSeconds(0.4f);
                PlayFlareAnimation();
                _checkTaskForItem.Fire(this);
                _checkScoreForItem.Fire(this);
                callback(this, false, 0);
                // The level-decrease signal fires only after the callback has reported the clover
                // as still standing.
                _itemLevelHasBeenDecreased.Fire();
            }
            else
            {
                // A hit at level 1 or lower hides every stone, swaps the static sprite for the
                // break animation and, after 0.3 s, reports the clover finished with 0.2 for the
                // float argument.
                _stones.ForEach(c => c.gameObject.SetActive(false));

                _sprite.gameObject.SetActive(false);
                _animator.gameObject.SetActive(true);
                _animator.Play("break");
                SoundsPlayer.Play(SoundId.CloverDestroy);

                yield return new WaitForSeconds(0.3f);

                _checkTaskForItem.Fire(this);
                _checkScoreForItem.Fire(this);
                callback(this, true, 0.2f);
            }
        }

        private void PlayFlareAnimation()
        {
            _flareAnimator.gameObject.SetActive(true);
            _flareAnimator.Play("flare");
        }
        
        private static void OnAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            animator.gameObject.SetActive(false);
        }
    }
}
