/*
 * Toggle that shows or hides a check-mark object to reflect IsActive, with chainable setters.
 * SetActive ignores a value equal to the current one. Otherwise it redraws and notifies the single
 * registered callback. SetActiveWithoutCallback silences that callback for one change, and OnClick
 * flips the state.
 */
using System;
using UnityEngine;

namespace LevelEditor.UIElements
{
    public class CheckBox : MonoBehaviour
    {
        [SerializeField] private GameObject _checkMark;

        private Action<bool> _onValueChanged;

        public bool IsActive { get; private set; }

        public CheckBox SetActive(bool value)
        {
            // Repeating the current value neither redraws nor fires the callback.
            if (IsActive == value)
                return this;

            IsActive = value;

            UpdateGraphics();

            if (_onValueChanged != null)
                _onValueChanged(IsActive);

            return this;
        }

        /// <summary>
        /// The callback is put back afterwards, so it need not be registered again.
        /// </summary>
        public CheckBox SetActiveWithoutCallback(bool value)
        {
            var onValueChanged = _onValueChanged;
            _onValueChanged = null;
            SetActive(value);
            _onValueChanged = onValueChanged;
            return this;
        }

        /// <summary>
        /// Replaces any earlier callback, so only one listener exists.
        /// </summary>
        public CheckBox OnValueChanged(Action<bool> onValueChanged)
        {
            _onValueChanged = onValueChanged;
            return this;
        }

        private void Start()
        {
            UpdateGraphics();
        }

        private void OnClick()
        {
            SetActive(!IsActive);
        }

        private void UpdateGraphics()
        {
            _checkMark.SetActive(IsActive);
        }
    }
}
