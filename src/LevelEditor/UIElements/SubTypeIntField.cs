/*
 * IntField variant whose change callback also receives this field's SubType string. It overrides
 * InvokeCallback to call its own two-argument callback, and SetValueWithoutCallback to silence
 * that callback instead of the base one.
 */
using System;

namespace LevelEditor.UIElements
{
    public class SubTypeIntField : IntField
    {
        private Action<int, string> _onValueChanged;

        public string SubType;

        public IntField OnValueChanged(Action<int, string> onValueChanged)
        {
            _onValueChanged = onValueChanged;
            return this;
        }

        public override IntField SetValueWithoutCallback(int value)
        {
            var onValueChanged = _onValueChanged;
            _onValueChanged = null;
            SetValue(value);
            _onValueChanged = onValueChanged;
            return this;
        }

        protected override void InvokeCallback(int intValue)
        {
            if (_onValueChanged != null)
                _onValueChanged(intValue, SubType);
        }
    }
}
