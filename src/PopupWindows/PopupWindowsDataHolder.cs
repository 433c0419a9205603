/*
 * Loads PopupWindowsData from its PlayerPrefs key when the key exists, and otherwise starts from a
 * new instance. WriteData serializes the data through its own ToJsonObject and saves at once.
 */
using JsonObject;
using UnityEngine;

namespace PopupWindows
{
	public class PopupWindowsDataHolder
	{
		const string POPUP_WINDOWS_DATA_KEY = "PopupWindowsData";
		
		public PopupWindowsData Data;

		public PopupWindowsDataHolder()
		{
			if (PlayerPrefs.HasKey(POPUP_WINDOWS_DATA_KEY))
			{
				Data = new PopupWindowsData(new JSON(PlayerPrefs.GetString(POPUP_WINDOWS_DATA_KEY)));
			}
			else
			{
				Data = new PopupWindowsData();
			}
		}

		public void WriteData()
		{
			PlayerPrefs.SetString(POPUP_WINDOWS_DATA_KEY, Data.ToJsonObject().serialized);
			PlayerPrefs.Save();
		}
	}
}
