/*
 * A clickable scratch cell that holds a symbol, shows it as a sprite and plays a sand animation
 * when it is uncovered or covered. Clicks are forwarded to whoever set OnClickAction.
 */
using System;
using System.Collections.Generic;
using Payment;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Windows.ScratchLottery {
  public class Slot : MonoBehaviour {
    /// <summary>
    /// Set by the owning window. OnClick does nothing while it is null.
    /// </summary>
    public Action<Slot> OnClickAction;
    public bool IsOpened { get { return _isOpened; } }
    public SlotType SlotType { get { return _slotType; } }

    [SerializeField] private tk2dSprite           _icon;
    [SerializeField] private tk2dSpriteAnimator   _animator;

    private bool                                  _isOpened = false;
    private SlotType                              _slotType;

    /// <summary>
    /// Maps each symbol to its sprite name in the sprite collection. A symbol missing from this
    /// table makes SetSlotType throw KeyNotFoundException.
    /// </summary>
    private static Dictionary<SlotType, string>   SPRITE_NAMES = new Dictionary<SlotType, string> {
      { SlotType.Pickaxe, "Pickaxe" },
      { SlotType.Thunder, "Thunder" },
      { SlotType.Typhoon, "Typhoon" }
    };

    public void Open(bool value) {
      // Repeating the current state returns early, so the animation is not replayed.
      if (value == _isOpened)
        return;

      string animationName = value ? "SandDestroy" : "SandAppear";
      _animator.Play(animationName);
      _isOpened = value;
    }

    public void SetSlotType(SlotType slotType) {
      _slotType = slotType;
      _icon.SetSprite(SPRITE_NAMES[slotType]);
    }

    private void OnClick() {
      if (OnClickAction != null)
        OnClickAction(this);
    }
  }
}
