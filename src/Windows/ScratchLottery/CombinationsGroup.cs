/*
 * Builds and drives the scratch lottery prize table: seven rows of slot combinations with their
 * rewards, filled in Start from a static table. FocusCombination maps the opened slot types to a
 * row via GetIndex, moves the rows container so that row sits at the focus position, then blinks a
 * border sprite three times. The scroll collider is disabled when focusing begins and re-enabled
 * only when the blink coroutine ends, so it takes no input during the whole animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Windows.ScratchLottery
{
    public class CombinationsGroup : MonoBehaviour
    {
        /// <summary>
        /// Row index i is in focus when the rows parent sits at local y = _topY + _yOffset * i; for
        /// example, row 3 is at -27 + 72 * 3 = 189.
        /// </summary>
        private const int _topY = -27;
        private const int _yOffset = 72;

        /// <summary>
        /// Row order here is the index order GetIndex returns: 0 is the mixed set, 1-3 are pairs
        /// plus Any, and 4-6 are three of a kind, each for Pickaxe, Thunder, Typhoon in that order.
        /// Every row pays 25 coins; pairs add one matching bonus and triples add ten.
        /// </summary>
        private static List<CombinationData> _combinations = new List<CombinationData>
        {
            new CombinationData(
                new List<SlotType>
                { SlotType.Pickaxe, SlotType.Thunder, SlotType.Typhoon },
                new Dictionary<Rewards.RewardType, int>
                { { Rewards.RewardType.Coins, 25 } }
            ),
            new CombinationData(
                new List<SlotType>
                { SlotType.Pickaxe, SlotType.Pickaxe, SlotType.Any },
                new Dictionary<Rewards.RewardType, int>
                { { Rewards.RewardType.Coins, 25 }, { Rewards.RewardType.SingleBonus, 1 } }
            ),
            new CombinationData(
                new List<SlotType>
                { SlotType.Thunder, SlotType.Thunder, SlotType.Any },
                new Dictionary<Rewards.RewardType, int>
                { { Rewards.RewardType.Coins, 25 }, { Rewards.RewardType.LineBonus, 1 } }
            ),
            new CombinationData(
                new List<SlotType>
                { SlotType.Typhoon, SlotType.Typhoon, SlotType.Any },
                new Dictionary<Rewards.RewardType, int>
                { { Rewards.RewardType.Coins, 25 }, { Rewards.RewardType.MixerBonus, 1 } }
            ),
            new CombinationData(
                new List<SlotType>
                { SlotType.Pickaxe, SlotType.Pickaxe, SlotType.Pickaxe },
                new Dictionary<Rewards.RewardType, int>
                { { Rewards.RewardType.Coins, 25 }, { Rewards.RewardType.SingleBonus, 10 } }
            ),
            new CombinationData(
                new List<SlotType>
                { SlotType.Thunder, SlotType.Thunder, SlotType.Thunder },
                new Dictionary<Rewards.RewardType, int>
                { { Rewards.RewardType.Coins, 25 }, { Rewards.RewardType.LineBonus, 10 } }
            ),
            new CombinationData(
                new List<SlotType>
                { SlotType.Typhoon, SlotType.Typhoon, SlotType.Typhoon },
                new Dictionary<Rewards.RewardType, int>
                { { Rewards.RewardType.Coins, 25 }, { Rewards.RewardType.MixerBonus, 10 } }
            )
        };

        [SerializeField]
        private GameObject _rowsParent;

        /// <summary>
        /// Must hold at least one entry per static combination, in the same order, since Start
        /// indexes both lists together.
        /// </summary>
        [SerializeField]
        private List<CombinationGroup> _combinationGroups = new List<CombinationGroup>();

        [SerializeField]
        private tk2dSprite _borderSprite;

        [SerializeField]
        private BoxCollider _scrollCollider;

        public bool FocusCombination(List<SlotType> openedTypes)
        {
            var index = GetIndex(openedTypes);

            _scrollCollider.enabled = false;

            var newY = _topY + _yOffset * index;
            // A difference under one unit counts as already in place, so the blink starts at once
            // without a move tween.
            var shouldMove = Math.Abs(_rowsParent.transform.localPosition.y - newY) >= 1;

            if (shouldMove)
            {
                // The blink waits for the 1 s move to finish, so the border flashes on the row now
                // in focus.
                _rowsParent.transform.DOLocalMove(new Vector3(0, newY, 0), 1f).SetEase(Ease.OutCubic).OnComplete(() => StartCoroutine(BorderAnimationCoroutine()));
            }
            else
            {
                StartCoroutine(BorderAnimationCoroutine());
            }

            // Tells the caller whether a move precedes the blink, that is, whether the focus takes
            // about 1 s longer.
            return shouldMove;
        }

        /// <summary>
        /// Counts each opened type and picks the row: three of one type gives 4-6, two of one type
        /// gives 1-3, and anything else gives 0. For example, Thunder, Typhoon, Thunder counts
        /// Thunder 2, so the result is 2, the Thunder, Thunder, Any row. With three opened slots,
        /// at most one type can reach 2 or 3, so FirstOrDefault finds the only match.
        /// </summary>
        public int GetIndex(List<SlotType> openedTypes)
        {
            var index = 0;

            // Only the three base types are counted; a type not listed here, such as Any, makes
            // the increment throw KeyNotFoundException.
            var countOfTypes = new Dictionary<SlotType, int>
            {
                { SlotType.Pickaxe, 0 },
                { SlotType.Thunder, 0 },
                { SlotType.Typhoon, 0 }
            };

            openedTypes.ForEach(type => countOfTypes[type]++);

            // Triples are checked before pairs, so three of a kind never falls through to a pair
            // row.
            if (countOfTypes.ContainsValue(3))
            {
                switch (countOfTypes.FirstOrDefault(c => c.Value == 3).Key)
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
                switch (countOfTypes.FirstOrDefault(c => c.Value == 2).Key)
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

        /// <summary>
        /// Three flashes of 0.6 s each: alpha rises to 1, then drops to 0.4, except on the last
        /// pass, which fades to 0 and hides the border. Only after this does the scroll collider
        /// come back on.
        /// </summary>
        private IEnumerator BorderAnimationCoroutine()
        {
            for (int i = 0; i < 3; i++)
            {
                DOTween.ToAlpha(() => _borderSprite.color, color => _borderSprite.color = color, 1f, 0.3f);

                yield return new WaitForSeconds(0.3f);

                DOTween.ToAlpha(() => _borderSprite.color, color => _borderSprite.color = color, i == 2 ? 0 : 0.4f, 0.3f);

                yield return new WaitForSeconds(0.3f);
            }

            _scrollCollider.enabled = true;
        }

        /// <summary>
        /// Fills each row's icons and reward display from the static table, matching by index.
        /// </summary>
        private void Start()
        {
            for (int i = 0; i < _combinations.Count; i++)
            {
                _combinationGroups[i].Combination.SetCombination(_combinations[i].Combination);
                _combinationGroups[i].Reward.SetReward(_combinations[i].Rewards);
            }
        }

        [Serializable]
        private class CombinationGroup
        {
            public Combination Combination;
            public Reward Reward;
        }

        private class CombinationData
        {
            public List<SlotType> Combination;
            public Dictionary<Rewards.RewardType, int> Rewards;

            public CombinationData(List<SlotType> combination, Dictionary<Rewards.RewardType, int> rewards)
            {
                Combination = combination;
                Rewards = rewards;
            }
        }
    }
}
