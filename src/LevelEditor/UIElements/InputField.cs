/*
 * Base for editor text inputs, wrapping a Unity UI InputField with a tk2d background sprite.
 * SwitchMode sets the background sprite and the text color for Normal, Disabled or Error. Update
 * polls focus each frame and fires the injected focused or unfocused signal only when focus
 * changes, passing this field. The inner Unity field is found lazily among the children.
 */
using System.Collections.Generic;
using LevelEditor.Signals;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace LevelEditor.UIElements
{
    public abstract class InputField : MonoBehaviour
    {
        [Inject] private readonly InputFieldFocusedSignal _inputFieldFocusedTrigger;
        [Inject] private readonly InputFieldUnfocusedSignal _inputFieldUnfocusedTrigger;

        /// <summary>
        /// Static and shared by all inputs. Normal and Disabled use the same text color, so only
        /// the background sprite tells them apart.
        /// </summary>
        private static Dictionary<Mode, Color32> _colors = new Dictionary<Mode, Color32>
        {
            {Mode.Normal, new Color32(53, 64, 82, 255)},
            {Mode.Disabled, new Color32(53, 64, 82, 255)},
            {Mode.Error, new Color32(237, 28, 36, 255)}
        };

        [SerializeField] private tk2dBaseSprite _background;
        [SerializeField] private Text _text;

        protected Mode _mode;
        protected UnityEngine.UI.InputField _field;

        /// <summary>
        /// Focus state seen on the last frame, starting false. A field already focused on its first
        /// Update therefore fires the focused signal once.
        /// </summary>
        private bool _isFocused;

        public UnityEngine.UI.InputField Field
        {
            get
            {
                if (_field == null)
                    _field = GetComponentInChildren<UnityEngine.UI.InputField>();

                return _field;
            }
        }

        public Mode CurrentMode
        {
            get { return _mode; }
        }

        /// <summary>
        /// The field is selected in both cases, and value only decides whether text editing is
        /// activated or deactivated.
        /// </summary>
        public void Select(bool value)
        {
            Field.Select();
            if (value)
                Field.ActivateInputField();
            else
                Field.DeactivateInputField();
        }

        protected virtual void SwitchMode(Mode mode)
        {
            _mode = mode;

            switch (mode)
            {
                case Mode.Normal:
                    _background.SetSprite("input_base");
                    break;
                case Mode.Disabled:
                    _background.SetSprite("input_disabled");
                    break;
                case Mode.Error:
                    _background.SetSprite("input_error");
                    break;
            }

            _text.color = _colors[mode];
        }


        protected void Update()
        {
            if (Field.isFocused == _isFocused)
                return;

            if (Field.isFocused)
                _inputFieldFocusedTrigger.Fire(this);
            else
                _inputFieldUnfocusedTrigger.Fire(this);

            _isFocused = Field.isFocused;
        }

        public enum Mode
        {
            Normal,
            Disabled,
            Error
        }
    }
}
