/*
 * Integer input with optional minimum and maximum bounds and a single change callback. Typed edits
 * reach OnEndEdit through the listener installed in Awake, and SetValue calls OnEndEdit directly.
 * OnEndEdit normalises the text and replaces empty or out-of-range input without notifying. It
 * calls InvokeCallback only for accepted values, and subclasses override that method to add
 * context. Bounds stay off until SetMinValue or SetMaxValue, which re-apply the current value
 * silently.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace LevelEditor.UIElements
{
    public class IntField : InputField
    {
        private Action<int> _onValueChanged;

        private bool _checkMaxValue;
        private int _maxValue;
        private bool _checkMinValue;
        private int _minValue;

        public int MaxValue
        {
            get { return _maxValue; }
        }

        public int MinValue
        {
            get { return _minValue; }
        }

        public IntField SetMinValue(int minValue)
        {
            _checkMinValue = true;
            _minValue = minValue;
            // Re-clamps the value already shown without notifying. Example: a field showing 3
            // becomes 5 after SetMinValue(5).
            SetValueWithoutCallback(GetValue());
            return this;
        }

        public IntField SetMaxValue(int maxValue)
        {
            _checkMaxValue = true;
            _maxValue = maxValue;
            SetValueWithoutCallback(GetValue());
            return this;
        }

        public IntField OnValueChanged(Action<int> onValueChanged)
        {
            _onValueChanged = onValueChanged;
            return this;
        }

        public IntField SetMode(Mode mode)
        {
            SwitchMode(mode);
            return this;
        }

        /// <summary>
        /// Empty text reads as 0. Non-numeric text makes int.Parse throw.
        /// </summary>
        public int GetValue()
        {
            if (string.IsNullOrEmpty(Field.text))
                return 0;

            return int.Parse(Field.text);
        }

        /// <summary>
        /// Clamps before writing, so OnEndEdit sees an in-range value and fires the callback.
        /// Example: with a minimum of 1, SetValue(-5) shows "1" and reports 1.
        /// </summary>
        public IntField SetValue(int value)
        {
            if (_checkMinValue)
                value = Math.Max(_minValue, value);

            if (_checkMaxValue)
                value = Math.Min(_maxValue, value);

            Field.text = value.ToString();

            OnEndEdit(Field.text);

            return this;
        }

        public virtual IntField SetValueWithoutCallback(int value)
        {
            var onValueChanged = _onValueChanged;
            _onValueChanged = null;
            SetValue(value);
            _onValueChanged = onValueChanged;
            return this;
        }

        public IntField SetCamera(Camera camera)
        {
            GetComponentInChildren<Canvas>().worldCamera = camera;
            return this;
        }

        /// <summary>
        /// Replaces the event object, dropping any listeners set in the inspector.
        /// </summary>
        private void Awake()
        {
            Field.onEndEdit = new UnityEngine.UI.InputField.SubmitEvent();
            Field.onEndEdit.AddListener(OnEndEdit);
        }

        private void OnEndEdit(string value)
        {
            // Empty input becomes the minimum, or "0" without one, and no callback fires.
            if (string.IsNullOrEmpty(value))
            {
                Field.text = _checkMinValue ? _minValue.ToString() : "0";
                return;
            }

            var intValue = int.Parse(value);

            // Out-of-range input is replaced by the bound without a callback. Example: with a
            // maximum of 10, typing 15 shows "10" and reports nothing.
            if (_checkMinValue && intValue < _minValue)
            {
                Field.text = _minValue.ToString();
                return;
            }

            if (_checkMaxValue && intValue > _maxValue)
            {
                Field.text = _maxValue.ToString();
                return;
            }

            // Rewrites parsed text to its canonical form, e.g. "007" becomes "7".
            if (intValue.ToString() != value)
                Field.text = intValue.ToString();

            InvokeCallback(intValue);
        }

        protected virtual void InvokeCallback(int intValue)
        {
            if (_onValueChanged != null)
                _onValueChanged(intValue);
        }
    }
}
