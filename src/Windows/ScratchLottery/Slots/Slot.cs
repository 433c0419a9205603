/*
 * A scratchable lottery slot: it shows its type's icon, plays a sand animation when it is opened
 * or covered again, and reports clicks through the SlotHasBeenClicked signal, which leaves the
 * reaction to the signal's subscribers.
 */
using Utils;
using Utils.Extensions;
using UnityEngine;
using Zenject;
namespace Windows.ScratchLottery.Slots
{
    public class Slot : MonoBeh
    {
        [Inject] private readonly SlotHasBeenClicked _slotHasBeenClicked;

        [SerializeField] private tk2dSprite _icon;
        [SerializeField] private tk2dSpriteAnimator _animator;
        [SerializeField] private tk2dUIItem _uiItem;
        
        public bool IsOpened { get; private set; }
        public SlotType SlotType { get; private set; }

        public void Open(bool value)
        {
            // A call that asks for the current state does nothing, so the animation plays only
            // when the state actually changes.
            if (value == IsOpened) return;
            var animationName = value ? "SandDestroy" : "SandAppear";
            _animator.Play(animationName);
            IsOpened = value;
        }

        public void SetSlotType(SlotType slotType)
        {
            SlotType = slotType;
            _icon.SetSprite(slotType.FastToString());
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The click handler is attached in Initialize and removed in Dispose, which ties the
            // subscription to the component's lifetime.
            _uiItem.OnClick += OnClick;
        }

        protected override void Dispose()
        {
            base.Dispose();
            _uiItem.OnClick -= OnClick;
        }

        private void OnClick()
        {
            _slotHasBeenClicked.Fire(this);
        }
    }
}
