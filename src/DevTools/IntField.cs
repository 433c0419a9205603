/*
 * Wraps a UI input field as a bounded integer entry: Initialize stores the range and optional
 * callback, replaces the field's change event with one that only OnValueChanged listens to, then
 * writes the start value, which passes through that listener like typed input.
 */
using System;
using UnityEngine;
using Zenject;

namespace DevTools {
    public class IntField : MonoBehaviour
    {
        [SerializeField] UnityEngine.UI.InputField _inputField;

        int _maxValue;
        int _minValue;
        Action<int> _callback;

        public void Initialize(int minValue, int maxValue, int value, Action<int> callback = null)
        {
            _minValue = minValue;
            _maxValue = maxValue;
            _callback = callback;
            
            _inputField.onValueChanged = new UnityEngine.UI.InputField.OnChangeEvent();
            _inputField.onValueChanged.AddListener(OnValueChanged);
            
            _inputField.text = value.ToString();
        }

        public int GetValue()
        {
            if (string.IsNullOrEmpty(_inputField.text))
                return 0;
            // An empty field reads as 0, whatever range was given to Initialize.
            return Int32.Parse(_inputField.text);
        }

        void OnValueChanged(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                _inputField.text = string.Empty;
                return;
            }
            
            int castValue = Int32.Parse(value);
            // Out-of-range input is clamped and written back before the callback runs; with range
            // 1 to 20, typing 35 shows 20 and the callback receives 20.
            if (castValue < _minValue || castValue > _maxValue) {
                castValue = Mathf.Clamp(castValue, _minValue, _maxValue);
                _inputField.text = castValue.ToString();
            }

            if (_callback != null)
                _callback(castValue);
        }
    }
}
