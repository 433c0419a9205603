/*
 * Shows the scratch lottery payout table and highlights the row a finished round matched. Start
 * copies the static list of seven combinations and their rewards into the row widgets by position.
 * FocusCombination maps the opened types to a row index through GetIndex, scrolls the rows parent
 * to that row, then pulses the border sprite three times. The scroll collider stays off from the
 * start of the focus until the pulse ends. GetIndex and the row widgets are read by the same index
 * as the static table, so its order must stay fixed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Rewards_Legacy;
using UnityEngine;

namespace Windows_Legacy.ScratchLottery
{
    public class CombinationsGroup : MonoBehaviour
    {
        [SerializeField]
        private List<CombinationGroup> _combinationGroups = new List<CombinationGroup>();
        [SerializeField]
        private GameObject _rowsParent;
        [SerializeField]
        private tk2dSprite _borderSprite;
        [SerializeField]
        private BoxCollider _scrollCollider;

        /// <summary>
        /// Row n sits at local y = _topY + _yOffset * n, so row 0 is at -27 and row 6 at 405.
        /// </summary>
        private const int _topY = -27;
        private const int _yOffset = 72;

        /// <summary>
        /// Fixed order: entry 0 has three different types, entries 1 to 3 the pairs and 4 to 6 the
        /// triples of Pickaxe, Thunder and Typhoon. Every entry pays 25 coins; pairs add 1 bonus
        /// and triples add 10.
        /// </summary>
        private static List<CombinationData> _combinations = new List<CombinationData>
        {
        new CombinationData(new List<SlotType> { SlotType.Pickaxe, SlotType.Thunder, SlotType.Typhoon }, new Dictionary<RewardType, int>
            {
                { RewardType.Coins, 25 }
            }),
        new CombinationData(new List<SlotType> { SlotType.Pickaxe, SlotType.Pickaxe, SlotType.Any }, new Dictionary<RewardType, int>
            {
                { RewardType.Coins, 25 },
                { RewardType.SingleBonus, 1 }
            }),
        new CombinationData(new List<SlotType> { SlotType.Thunder, SlotType.Thunder, SlotType.Any }, new Dictionary<RewardType, int>
            {
                { RewardType.Coins, 25 },
                { RewardType.LineBonus, 1 }
            }),
        new CombinationData(new List<SlotType> { SlotType.Typhoon, SlotType.Typhoon, SlotType.Any }, new Dictionary<RewardType, int>
            {
                { RewardType.Coins, 25 },
                { RewardType.MixerBonus, 1 }
            }),
        new CombinationData(new List<SlotType> { SlotType.Pickaxe, SlotType.Pickaxe, SlotType.Pickaxe }, new Dictionary<RewardType, int>
            {
                { RewardType.Coins, 25 },
                { RewardType.SingleBonus, 10 }
            }),
        new CombinationData(new List<SlotType> { SlotType.Thunder, SlotType.Thunder, SlotType.Thunder }, new Dictionary<RewardType, int>
            {
                { RewardType.Coins, 25 },
                { RewardType.LineBonus, 10 }
            }),
        new CombinationData(new List<SlotType> { SlotType.Typhoon, SlotType.Typhoon, SlotType.Typhoon }, new Dictionary<RewardType, int>
            {
                { RewardType.Coins, 25 },
                { RewardType.MixerBonus, 10 }
            })
        };

        /// <summary>
        /// Returns true only when a scroll tween was started, so the caller can wait out its 1
        /// second duration.
        /// </summary>
        public bool FocusCombination(List<SlotType> openedTypes)
        {
            var idx = GetIndex(openedTypes);
            // Turned back on only at the end of BorderAnimationCoroutine, so the collider is
            // inactive for the whole highlight.
            _scrollCollider.enabled = false;
            // Example: Thunder, Thunder, Thunder gives idx 5, so y = -27 + 72 * 5 = 333.
            var y = _topY + _yOffset * idx;

            // A gap under one unit counts as already in place, so no tween runs and the pulse
            // starts at once.
            var needToScroll = Math.Abs(_rowsParent.transform.localPosition.y - y) >= 1;
            if (needToScroll)
            {
                _rowsParent.transform.DOLocalMove(new Vector3(0, y, 0), 1).SetEase(Ease.OutCubic).OnComplete(() => StartCoroutine(BorderAnimationCoroutine()));
            }
            else
            {
                StartCoroutine(BorderAnimationCoroutine());
            }

            return needToScroll;
        }

        /// <summary>
        /// Counts each type and picks the row: a triple gives 4 to 6, a pair 1 to 3, and all
        /// different 0. Example: Pickaxe, Typhoon, Typhoon counts Typhoon twice, so the result is
        /// 3. Input may hold only Pickaxe, Thunder or Typhoon; any other type has no key and the
        /// increment throws.
        /// </summary>
        public int GetIndex(List<SlotType> openedTypes)
        {
            var idx = 0;
            Dictionary<SlotType, int> countOfTypes = new Dictionary<SlotType, int>
            {
                { SlotType.Pickaxe, 0 },
                { SlotType.Thunder, 0 },
                { SlotType.Typhoon, 0 }
            };
            openedTypes.ForEach(type => countOfTypes[type]++);
            if (countOfTypes.ContainsValue(3))
            {
                switch (countOfTypes.FirstOrDefault(c => c.Value == 3).Key)
                {
                    case SlotType.Pickaxe:
                        idx = 4;
                        break;
                    case SlotType.Thunder:
                        idx = 5;
                        break;
                    case SlotType.Typhoon:
                        idx = 6;
                        break;
                }
            }
            else if (countOfTypes.ContainsValue(2))
            {
                switch (countOfTypes.FirstOrDefault(c => c.Value == 2).Key)
                {
                    case SlotType.Pickaxe:
                        idx = 1;
                        break;
                    case SlotType.Thunder:
                        idx = 2;
                        break;
                    case SlotType.Typhoon:
                        idx = 3;
                        break;
                }
            }

            return idx;
        }

        /// <summary>
        /// Three pulses, each 0.3 s up to full alpha and 0.3 s down: to 0.4 on the first two and to
        /// 0 on the last. That is about 1.8 s in all; the border ends hidden and the collider comes
        /// back on.
        /// </summary>
        private IEnumerator BorderAnimationCoroutine()
        {
            for (int i = 0; i < 3; i++)
            {
                DOTween.ToAlpha(() => _borderSprite.color, color => _borderSprite.color = color, 1f, .3f);
                yield return new WaitForSeconds(0.3f);
                DOTween.ToAlpha(() => _borderSprite.color, color => _borderSprite.color = color, i < 2 ? 0.4f : 0f, .3f);
                yield return new WaitForSeconds(0.3f);
            }

            _scrollCollider.enabled = true;
        }

        /// <summary>
        /// Fills row i from table entry i; _combinationGroups needs at least seven entries or the
        /// indexing throws.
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
        
        /// <summary>
        /// Holds one table entry: the slot types of the row and the reward amount for each reward
        /// type.
        /// </summary>
        private class CombinationData
        {
            public CombinationData(List<SlotType> combination, Dictionary<RewardType, int> rewards)
            {
                Combination = combination;
                Rewards = rewards;
            }

            public List<SlotType> Combination;
            public Dictionary<RewardType, int> Rewards;
        }
    }
}
