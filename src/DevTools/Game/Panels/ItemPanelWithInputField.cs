/*
 * A palette panel whose text field sets the Level of every item it holds, so each of them must be
 * a LevelableItem.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DevTools.Game.Panels
{
    public class ItemPanelWithInputField : ItemPanel
    {
        public InputField InputField;

        void Start()
        {
            InputField.onValueChanged.AddListener(text => { InputFieldUpdated(text); });
            InputFieldUpdated(InputField.text);
        }

        /// <summary>
        /// TryParse writes 0 when parsing fails, so empty or non-numeric text becomes 1 after the
        /// clamp; "150" becomes 99.
        /// </summary>
        void InputFieldUpdated(string text)
        {
            int value = 5;
            int.TryParse(text, out value);
            value = Mathf.Clamp(value, 1, 99);
            Items.ForEach(i => (i as LevelableItem).Level = value);
        }
    }
}
