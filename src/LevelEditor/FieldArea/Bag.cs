/*
 * A single clickable bag toggle on the field. The left mouse button sets it active and the right
 * button sets it inactive, both on a click and when the pointer moves over it with the button
 * held. Any change dims or restores the sprite and fires the user-changed-field signal.
 */
using LevelEditor.Signals;
using UnityEngine;
using Zenject;

namespace LevelEditor.FieldArea
{
    public class Bag : MonoBehaviour
    {
        [Inject] private UserChangedFieldSignal _userChangedFieldTrigger;

        [SerializeField]
        private tk2dSprite _sprite;

        public bool IsActive { get; private set; }

        public void SetActive(bool value)
        {
            if (IsActive == value) return;

            IsActive = value;
            // Full opacity when active and 0.2 alpha when inactive; the color stays white.
            _sprite.color = new Color(1f, 1f, 1f, IsActive ? 1f : 0.2f);
        }

        private void OnMouseOver()
        {
            if (Input.GetMouseButtonDown(0)) OnClick(true);
            if (Input.GetMouseButtonDown(1)) OnClick(false);
        }

        /// <summary>
        /// Handles painting: dragging onto the bag with a button already held applies that button's
        /// state.
        /// </summary>
        private void OnMouseEnter()
        {
            if (Input.GetMouseButton(0)) OnClick(true);
            if (Input.GetMouseButton(1)) OnClick(false);
        }

        private void OnClick(bool value)
        {
            // Asking for the state the bag already has does nothing, so dragging over many bags
            // fires the signal only for those that actually change.
            if (IsActive == value) return;

            SetActive(!IsActive);
            _userChangedFieldTrigger.Fire(false);
        }
    }
}
