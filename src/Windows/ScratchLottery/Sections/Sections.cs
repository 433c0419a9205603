/*
 * Fills a vertical infinite scroll with the lottery combination rows from
 * ScratchLotteryWindowConstants, and after slots are opened, moves to the row that matches them.
 * FocusCombination turns the opened types into a row index, disables the scroll collider and
 * scrolls to that row over one second. It then runs the row's border animation. The collider is
 * enabled again only after that animation ends, so input on it stays off while the focus and flash
 * play out.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Models.Roots.Players.Progress.Main;
using Utils;
using Utils.Extensions.Coroutines;
using Utils.UI.Scrolls.Infinite;
using UnityEngine;
using Zenject;
using Windows.ScratchLottery.Slots;
namespace Windows.ScratchLottery.Sections
{
    public class Sections : MonoBeh
    {
        [SerializeField] private BoxCollider _scrollCollider;
        [SerializeField] private VerticalInfiniteScroll _scroll;

        public void FocusCombination(List<SlotType> openedTypes)
        {
            var index = GetIndex(openedTypes);
            _scrollCollider.enabled = false;
            _scroll.FocusSlot(index, 1f, () => CoBorderAnimation(index).Execute(this));
        }

        protected override void Initialize()
        {
            _scroll.Setup(ScratchLotteryWindowConstants.CombinationsData.Cast<object>().ToList());
        }

        private IEnumerator CoBorderAnimation(int index)
        {
            yield return ((Section) _scroll.GetSlot(index)).CoBorderAnimation().Execute(this);
            _scrollCollider.enabled = true;
        }

        /// <summary>
        /// Counts each opened type: three of a kind picks rows 4 to 6 and a pair picks rows 1 to 3,
        /// in the order Pickaxe, Thunder, Typhoon, and anything else picks row 0. For example,
        /// Thunder, Thunder, Typhoon gives Thunder a count of 2 and returns index 2.
        /// </summary>
        private static int GetIndex(List<SlotType> openedTypes)
        {
            var index = 0;
            var countOfTypes = new Dictionary<SlotType, int>
            {
                {SlotType.Pickaxe, 0},
                {SlotType.Thunder, 0},
                {SlotType.Typhoon, 0}
            };
            // Only the three listed types can be counted, so any other type in the list, such as
            // Any, throws KeyNotFoundException here.
            openedTypes.ForEach(type => countOfTypes[type]++);
            // Three of a kind is checked before a pair, so it takes precedence when both are
            // present.
            if (countOfTypes.ContainsValue(3))
            {
                switch (countOfTypes.FirstOrDefault(c => c.Value == 3).Key)
                {
                    case SlotType.Pickaxe: index = 4; break;
                    case SlotType.Thunder: index = 5; break;
                    case SlotType.Typhoon: index = 6; break;
                }
            }
            else if (countOfTypes.ContainsValue(2))
            {
                switch (countOfTypes.FirstOrDefault(c => c.Value == 2).Key)
                {
                    case SlotType.Pickaxe: index = 1; break;
                    case SlotType.Thunder: index = 2; break;
                    case SlotType.Typhoon: index = 3; break;
                }
            }
            return index;
        }
    }
}
