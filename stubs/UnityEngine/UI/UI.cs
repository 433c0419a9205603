// Stands in for the Unity engine's uGUI (UnityEngine.UI): Graphic, Text, Selectable, Button and InputField.
// Nothing is drawn. A Button raises onClick when its object gets a click from the stand-in's input (the
// OnMouseUpAsButton message), if it is interactable and enabled. An InputField keeps its text: setting a different
// text raises onValueChanged; a click on it (or ActivateInputField) focuses it, and DeactivateInputField ends the
// edit and raises onEndEdit with the text. A field with no placeholder gets a child "Placeholder" Text on first use,
// as the engine's default input field has. Selectable.Select() does nothing: there is no event
// system whose selection anything reads.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        public void Select()
        {
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        private void OnMouseUpAsButton()
        {
            if (interactable && isActiveAndEnabled)
            {
                onClick.Invoke();
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        private string m_text = string.Empty;
        private Graphic m_placeholder;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public bool isFocused { get; private set; }

        public string text
        {
            get { return m_text; }
            set
            {
                value = value ?? string.Empty;
                if (value == m_text)
                {
                    return;
                }
                m_text = value;
                onValueChanged.Invoke(m_text);
            }
        }

        public Graphic placeholder
        {
            get
            {
                if (m_placeholder == null)
                {
                    var child = new GameObject("Placeholder");
                    child.transform.SetParent(transform, false);
                    m_placeholder = child.AddComponent<Text>();
                }
                return m_placeholder;
            }
            set { m_placeholder = value; }
        }

        public void ActivateInputField()
        {
            if (interactable && isActiveAndEnabled)
            {
                isFocused = true;
            }
        }

        public void DeactivateInputField()
        {
            if (isFocused)
            {
                isFocused = false;
                onEndEdit.Invoke(m_text);
            }
        }

        private void OnMouseUpAsButton()
        {
            ActivateInputField();
        }
    }
}
