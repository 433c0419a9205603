/*
 * Shows the lottery's table of seven winning combinations and scrolls it to the row a finished
 * round matched. A static list built in the static constructor defines each row's symbols and
 * rewards, and Start copies it into the serialized row widgets pairwise by index. GetIndex turns
 * three opened symbols into a row index that follows the same order as that list. FocusCombination
 * uses the index to tween the rows parent and then blinks the border. The scroll collider stays
 * disabled from that call until the blink coroutine finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Mitaro.TreasureHunters.Rewards;
using UnityEngine;

namespace Mitaro.TreasureHunters.Windows.ScratchLottery
{
    public class CombinationsGroup : MonoBehaviour
    {
        /// <summary>
        /// Local y of the rows parent that puts row 0 in view; each further row adds _yOffset to
        /// it.
        /// </summary>
        private const int _topY = -27;
        private const int _yOffset = 72;
        /// <summary>
        /// Shared by every instance. Row order must match GetIndex: row 0 is one of each symbol,
        /// rows 1 to 3 are pairs and rows 4 to 6 are triples.
        /// </summary>
        private static List<CombinationData> _combinations;

        /// <summary>
        /// Start writes row i into entry i, so this list needs at least as many entries as
        /// _combinations has (seven), or Start throws ArgumentOutOfRangeException.
        /// </summary>
        [SerializeField]
        private List<CombinationGroup> _combinationGroups = new List<CombinationGroup>();

        [SerializeField]
        private GameObject _rowsParent;

        [SerializeField]
        private tk2dSprite _borderSprite;

        [SerializeField]
        private BoxCollider _scrollCollider;

        /// <summary>
        /// Inspector pairing of the symbol display and the reward display for one row.
        /// </summary>
        [Serializable]
        private class CombinationGroup
        {
            public Combination Combination;
            public Reward      Reward;
        }

        /// <summary>
        /// Symbols of one row, with SlotType.Any in the third place of the pair rows, and the
        /// reward amount for each reward type.
        /// </summary>
        private class CombinationData
        {
            public List<SlotType>                 Combination;
            public Dictionary<RewardType, int> Rewards;

            public CombinationData(List<SlotType> combination, Dictionary<RewardType, int> rewards)
            {
                Combination = combination;
                Rewards     = rewards;
            }
        }

        public bool FocusCombination(List<SlotType> openedTypes)
        {
            int index = GetIndex(openedTypes);

            // Disabled so the list cannot be scrolled while it moves and blinks;
            // BorderAnimationCoroutine turns it back on at its end.
            _scrollCollider.enabled = false;
            // Example: two Thunders give index 2, so moveY = -27 + 72 * 2 = 117.
            int moveY = _topY + _yOffset * index;
            // Skips the tween when the list is already within one unit of the target, so the
            // caller does not wait for a move that never happens.
            bool needToMove = Math.Abs(_rowsParent.transform.localPosition.y - moveY) >= 1;
            if (needToMove)
            {
                // The border blink starts only after the one-second tween completes, so it plays
                // on the row that is now in place.
                _rowsParent.transform.DOLocalMove(new Vector3(0, moveY, 0), 1).SetEase(Ease.OutCubic).OnComplete(() =>
                { StartCoroutine(BorderAnimationCoroutine()); } );
            }
            else
            {
                StartCoroutine(BorderAnimationCoroutine());
            }

            // True means a one-second tween is running; ScratchLotteryWindow waits an extra second
            // in that case.
            return needToMove;
        }

        public int GetIndex(List<SlotType> openedTypes)
        {
            int index = 0;
            // Only these three types are keys, so any other value in openedTypes makes the indexer
            // throw KeyNotFoundException.
            Dictionary<SlotType, int> countOfTypes = new Dictionary<SlotType, int> {{SlotType.Pickaxe, 0}, {SlotType.Thunder, 0}, {SlotType.Typhoon, 0}};
            openedTypes.ForEach(type => countOfTypes[type]++);
            // With three symbols, at most one type can reach 3 or 2, so FirstOrDefault finds the
            // single match. Example: Pickaxe, Typhoon, Typhoon counts to 1, 0, 2 and gives index
            // 3; one of each matches neither branch and stays 0.
            if (countOfTypes.ContainsValue(3))
            {
                SlotType type = countOfTypes.FirstOrDefault(c => c.Value == 3).Key;
                switch (type)
                {
                    case SlotType.Pickaxe:
                        index = 4;
                        break;
                    case SlotType.Thunder:
                        index = 5;
                        break;
                    case SlotType.Typhoon:
                        index = 6;
                        break;
                }
            }
            else if (countOfTypes.ContainsValue(2))
            {
                SlotType type = countOfTypes.FirstOrDefault(c => c.Value == 2).Key;
                switch (type)
                {
                    case SlotType.Pickaxe:
                        index = 1;
                        break;
                    case SlotType.Thunder:
                        index = 2;
                        break;
                    case SlotType.Typhoon:
                        index = 3;
                        break;
                }
            }

            return index;
        }

        private IEnumerator BorderAnimationCoroutine()
        {
            // Three pulses, each 0.3 s up to full alpha and 0.3 s down: to 0.4 after the first two
            // and to 0 after the last, about 1.8 s in all.
            for (int i = 0; i < 3; i++)
            {
                DOTween.ToAlpha(() => _borderSprite.color, color => _borderSprite.color = color, 1, 0.3f);
                yield return new WaitForSeconds(0.3f);
                DOTween.ToAlpha(() => _borderSprite.color, color => _borderSprite.color = color, i < 2 ? 0.4f : 0f, 0.3f);
                yield return new WaitForSeconds(0.3f);
            }

            // Re-enables the scrolling that FocusCombination disabled.
            _scrollCollider.enabled = true;
        }

        private void Start()
        {
            // Row widgets beyond _combinations.Count keep their serialized content.
            for (int i = 0; i < _combinations.Count; i++)
            {
                _combinationGroups[i].Combination.SetCombination(_combinations[i].Combination);
                _combinationGroups[i].Reward.SetReward(_combinations[i].Rewards);
            }
        }

        static CombinationsGroup()
        {
            // Every row grants 25 coins. Pairs add 1 of the matching bonus and triples add 10, the
            // same amounts ScratchLotteryWindow.GetRewardsForOpenedTypes grants.
            _combinations = new List<CombinationData>
            {
                new CombinationData(new List<SlotType> {SlotType.Pickaxe, SlotType.Thunder, SlotType.Typhoon}, new Dictionary<RewardType, int> {{RewardType.Coins, 25}}),
                new CombinationData(new List<SlotType> {SlotType.Pickaxe, SlotType.Pickaxe, SlotType.Any}, new Dictionary<RewardType, int> {{RewardType.Coins, 25}, {RewardType.SingleBonus, 1}}),
                new CombinationData(new List<SlotType> {SlotType.Thunder, SlotType.Thunder, SlotType.Any}, new Dictionary<RewardType, int> {{RewardType.Coins, 25}, {RewardType.LineBonus, 1}}),
                new CombinationData(new List<SlotType> {SlotType.Typhoon, SlotType.Typhoon, SlotType.Any}, new Dictionary<RewardType, int> {{RewardType.Coins, 25}, {RewardType.MixerBonus, 1}}),
                new CombinationData(new List<SlotType> {SlotType.Pickaxe, SlotType.Pickaxe, SlotType.Pickaxe}, new Dictionary<RewardType, int> {{RewardType.Coins, 25}, {RewardType.SingleBonus, 10}}),
                new CombinationData(new List<SlotType> {SlotType.Thunder, SlotType.Thunder, SlotType.Thunder}, new Dictionary<RewardType, int> {{RewardType.Coins, 25}, {RewardType.LineBonus, 10}}),
                new CombinationData(new List<SlotType> {SlotType.Typhoon, SlotType.Typhoon, SlotType.Typhoon}, new Dictionary<RewardType, int> {{RewardType.Coins, 25}, {RewardType.MixerBonus, 10}})
            };
        }
    }
}
