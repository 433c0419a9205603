/*
 * Two-state button: SetActive stores the value and shows green with the active text or red with
 * the inactive text, while a click flips the value and then reports it.
 */
using UnityEngine;
using System;

namespace DevTools {
    public class ToggleButton : MonoBehaviour {
        [SerializeField] tk2dSprite _sprite;
        [SerializeField] string _activeText;
        [SerializeField] string _inactiveText;
        [SerializeField] TextMeshController _title;

        bool _value;

        Action<bool> _callback;

        public bool Value { get { return _value; } }

        #region Mono

        public void Initialize(bool value, Action<bool> callback = null) {
            _callback = callback;
            GetComponentInChildren<tk2dUIItem>().OnClick += OnClick;
            SetActive(value);
        }

        #endregion

        /// <summary>
        /// Changes only the value and the look and never calls the callback, so setting a toggle
        /// from code does not re-enter its handler.
        /// </summary>
        public void SetActive(bool value) {
            _value = value;
            _sprite.color = value ? Color.green : Color.red;
            _title.SetText(value ? _activeText : _inactiveText);
        }

        void OnClick() {
            SetActive(!_value);
            if (_callback != null)
                _callback(_value);
        }
    }
}
