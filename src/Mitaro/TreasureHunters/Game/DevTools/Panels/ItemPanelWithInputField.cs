/*
 * Palette panel whose text sets the level of every entry, at Start and on each edit.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Mitaro.TreasureHunters.Game.DevTools.Panels
{
	public class ItemPanelWithInputField : ItemPanel
	{
		public InputField InputField;

		private void Start()
		{
			InputField.onValueChanged.AddListener(text => { InputFieldUpdated(text); });
			
			InputFieldUpdated(InputField.text);
		}

		private void InputFieldUpdated(string text)
		{
			// Unparsable text falls back to 5, then the value is clamped to 1–99: "abc" gives 5,
			// "0" gives 1, "250" gives 99.
			var value = 5;

			if (!int.TryParse(text, out value))
			{
				value = 5;
			}
			value = Mathf.Clamp(value, 1, 99);

			foreach (var item in Items)
			{
				((LevelableItem)item).Level = value;
			}
		}
	}
}
