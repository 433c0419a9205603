/*
 * Acts as one row of an infinite scroll: Setup unpacks a SectionData into the row's combination
 * and reward views, and CoBorderAnimation flashes the row's border.
 */
using System.Collections;
using System.Collections.Generic;
using Utils.Extensions.Coroutines;
using Utils.UI.Scrolls.Infinite;
using UnityEngine;
using Zenject;
using Windows;
using Windows.ScratchLottery.Sections.Combinations;
using Windows.ScratchLottery.Sections.Rewards;
using DG.Tweening;
using Windows.ScratchLottery.Slots;
namespace Windows.ScratchLottery.Sections
{
    using Combination = Windows.ScratchLottery.Sections.Combinations.Combination;
    using Reward = Windows.ScratchLottery.Sections.Rewards.Reward;
    public class Section : InfiniteScrollSlot
    {
        [SerializeField] private Combination _combination;
        [SerializeField] private Reward _reward;
        [SerializeField] private tk2dSprite _borderSprite;

        public override void Setup(object data)
        {
            // The scroll passes untyped data, so anything other than a SectionData fails this
            // cast.
            var sectionData = (SectionData) data;
            _combination.SetCombination(sectionData.Combination);
            _reward.SetReward(sectionData.Rewards);
        }

        /// <summary>
        /// Plays three pulses of 0.6 seconds each, 1.8 seconds in all; each pulse fades the border
        /// alpha up to 1, then down to 0.4 for the first two pulses and to 0 on the last, and each
        /// wait matches its 0.3 second tween.
        /// </summary>
        public IEnumerator CoBorderAnimation()
        {
            for (var i = 0; i < 3; i++)
            {
                DOTween.ToAlpha(() => _borderSprite.color, color => _borderSprite.color = color, 1, .3f);
                yield return new WaitForSeconds(.3f);
                DOTween.ToAlpha(() => _borderSprite.color, color => _borderSprite.color = color, i < 2 ? .4f : 0, .3f);
                yield return new WaitForSeconds(.3f);
            }
        }
    }
}
