/*
 * IntField variant whose change callback also receives this field's ItemColor, so one handler can
 * serve several color fields. It overrides InvokeCallback to call its own two-argument callback
 * instead of the base one. It also overrides SetValueWithoutCallback to silence that same
 * callback.
 */
using System;
using Scenes.Match3.Items;

namespace LevelEditor.UIElements
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class ColorIntField : IntField
    {
        private Action<int, ItemColor> _onValueChanged;

        public ItemColor Color;

        public IntField OnValueChanged(Action<int, ItemColor> onValueChanged)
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
                _onValueChanged(intValue, Color);
        }
    }
}
