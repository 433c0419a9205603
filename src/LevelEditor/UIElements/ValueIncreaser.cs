/*
 * Tracks the focused IntField through the same signals as TabJumper. When Up or Down arrow is
 * pressed, it writes the field's value plus or minus one and selects the field again. Fields in
 * Disabled mode and inputs that are not IntFields are left alone.
 */
using LevelEditor.Signals;
using UnityEngine;
using Zenject;

namespace LevelEditor.UIElements
{
    public class ValueIncreaser : MonoBehaviour
    {
        [Inject]
        private InputFieldFocusedSignal _inputFieldFocusedSignal;
        [Inject]
        private InputFieldUnfocusedSignal _inputFieldUnfocusedSignal;

        private IntField _focusedField;

        private void Awake()
        {
            _inputFieldFocusedSignal += OnFocused;
            _inputFieldUnfocusedSignal += OnUnfocused;
        }
        private void OnDestroy()
        {
            _inputFieldFocusedSignal -= OnFocused;
            _inputFieldUnfocusedSignal -= OnUnfocused;
        }
        private void OnFocused(InputField field)
        {
            _focusedField = field as IntField;
        }
        private void OnUnfocused(InputField field)
        {
            _focusedField = null;
        }


        private void Update()
        {
            if (!Input.GetKeyDown(KeyCode.UpArrow) && !Input.GetKeyDown(KeyCode.DownArrow))
                return;
            if (_focusedField == null || _focusedField.CurrentMode == InputField.Mode.Disabled)
                return;

            // Up wins if both arrows go down in the same frame. The variable holds the new value,
            // not a delta: a value of 5 becomes 6 on Up and 4 on Down.
            var cellsToAdd = Input.GetKeyDown(KeyCode.UpArrow) ? _focusedField.GetValue() + 1 : _focusedField.GetValue() - 1;
            _focusedField.SetValue(cellsToAdd);
            _focusedField.Select(true);
        }
    }
}
