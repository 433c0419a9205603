/*
 * A clickable lottery cell that stores its symbol, shows the matching sprite, and plays a sand
 * animation when it is opened or covered. Clicks are forwarded to OnClickAction, which
 * ScratchLotteryWindow sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mitaro.TreasureHunters.Windows.ScratchLottery
{
    public class Slot : MonoBehaviour
    {
        /// <summary>
        /// ScratchLotteryWindow.Initialize sets this to SlotOnClick; while it is null, OnClick does
        /// nothing.
        /// </summary>
        public Action<Slot> OnClickAction;

        [SerializeField]
        private tk2dSprite _icon;

        [SerializeField]
        private tk2dSpriteAnimator _animator;

        private bool _isOpened;
        public  bool IsOpened
        {
            get { return _isOpened; }
        }

        private SlotType _slotType;
        public  SlotType SlotType
        {
            get { return _slotType; }
        }

        /// <summary>
        /// Only these three types have sprites, so SetSlotType with any other value throws
        /// KeyNotFoundException.
        /// </summary>
        private static Dictionary<SlotType, string> SPRITE_NAMES = new Dictionary<SlotType, string> {{SlotType.Pickaxe, "Pickaxe"}, {SlotType.Thunder, "Thunder"}, {SlotType.Typhoon, "Typhoon"}};

        public void Open(bool value)
        {
            // A call with the current value skips the animation, so SetState(Choosing) plays
            // SandAppear only on slots that were open.
            if (value == _isOpened)
            {
                return;
            }

            string animationName = value ? "SandDestroy" : "SandAppear";
            _animator.Play(animationName);
            _isOpened = value;
        }

        public void SetSlotType(SlotType slotType)
        {
            // This does not open the slot; callers follow it with Open(true) to reveal the symbol.
            _slotType = slotType;
            _icon.SetSprite(SPRITE_NAMES[slotType]);
        }

        private void OnClick()
        {
            if (OnClickAction != null)
            {
                OnClickAction.Invoke(this);
            }
        }
    }
}
