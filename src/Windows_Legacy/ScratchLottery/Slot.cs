/*
 * Declares the slot types and the clickable scratch cell. A cell holds its drawn type and an
 * opened flag. Open plays SandDestroy when revealing and SandAppear when covering, and does
 * nothing if the flag already matches. Clicks are passed to OnClickAction, which the window
 * assigns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Windows_Legacy.ScratchLottery
{
    public enum SlotType
    {
        Pickaxe,
        Thunder,
        Typhoon,
        Any
    }
    
    public class Slot : MonoBehaviour
    {
        public Action<Slot> OnClickAction;

        [SerializeField]
        private tk2dSprite _icon;
        [SerializeField]
        private tk2dSpriteAnimator _animator;

        private bool _isOpened;
        private SlotType _slotType;

        public bool IsOpened => _isOpened;
        public SlotType SlotType => _slotType;

        /// <summary>
        /// Has no Any entry, so SetSlotType(Any) throws KeyNotFoundException; only the three
        /// drawable types are valid.
        /// </summary>
        private static Dictionary<SlotType, string> SPRITE_NAMES = new Dictionary<SlotType, string>
        {
            { SlotType.Pickaxe, "Pickaxe" },
            { SlotType.Thunder, "Thunder" },
            { SlotType.Typhoon, "Typhoon" },
        };

        public void Open(bool value)
        {
            if (value == _isOpened)
            {
                return;
            }

            var anim = value ? "SandDestroy" : "SandAppear";
            _animator.Play(anim);
            _isOpened = value;
        }

        public void SetSlotType(SlotType slotType)
        {
            _slotType = slotType;
            _icon.SetSprite(SPRITE_NAMES[slotType]);
        }

        private void OnClick()
        {
            OnClickAction?.Invoke(this);
        }
    }
}
