/*
 * Shuffles the board's items through ItemsMixer. On use it sends analytics, shows and plays the
 * skeleton Action animation, starts the mix with the completion callback, and hides the animation
 * once its duration has passed. The chosen cell is ignored.
 */
using System;
using System.Collections;
using Analytics.NorneRio.Events;
using Analytics.Main.Events.Match3.Bonuses;
using Match3.ItemsMixing;
using Scenes.Match3.Bonuses;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using Zenject;


namespace Match3.Bonuses.Mixer
{
    public class MixerBonus : Bonus
    {
        [Inject] private readonly ItemsMixer _itemsMixer;

        [SerializeField] private SkeletonAnimationWrapper _skeletonAnimationWrapper;

        public override void Use(Fields.Cells.Cell cell, Action onComplete)
        {
            CoUse(onComplete).Execute();
        }

        /// <summary>
        /// Parents the bonus under the tagged MixerBonusParent object, sets that parent's z to
        /// BONUS_OFFSET, and resets the bonus to the parent's local origin.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            var parent = TaggedObjects.GetObjectWithId("MixerBonusParent").transform;
            parent.SetZ(BONUS_OFFSET);
            transform.UnderTransform(parent).ToLocalZero();
        }

        private IEnumerator CoUse(Action onComplete)
        {
            _analyticsSender.SendEventAsync(() => new UseItemWirlEvent());
            _analyticsSender.SendEventAsync(() => new UseBonusEvent(BonusId.Mixer));
            _skeletonAnimationWrapper.gameObject.SetActive(true);
            _skeletonAnimationWrapper.Play("Action");
            _itemsMixer.Mix(onComplete);
            // The wait uses the animation's own length, so the skeleton hides when Action ends,
            // independent of when the mix finishes.
            yield return new WaitForSeconds(_skeletonAnimationWrapper.GetDuration("Action"));
            _skeletonAnimationWrapper.gameObject.SetActive(false);
        }
    }
}
