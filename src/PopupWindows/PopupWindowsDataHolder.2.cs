/*
 * Loads PopupWindowsData from one PlayerPrefs string when constructed, or uses the defaults if the
 * key is absent. WriteData serializes the data back and flushes PlayerPrefs to disk.
 */
using JsonObject;
using UnityEngine;

namespace PopupWindows {
    public class PopupWindowsDataHolder {
        private const string POPUP_WINDOWS_DATA_KEY = "PopupWindowsData";

        public PopupWindowsData Data;

        public PopupWindowsDataHolder() {
            if (PlayerPrefs.HasKey(POPUP_WINDOWS_DATA_KEY)) {
                Data = new PopupWindowsData(new JSON(PlayerPrefs.GetString(POPUP_WINDOWS_DATA_KEY)));
            }
            else {
                Data = new PopupWindowsData();
            }
        }

        public void WriteData() {
            PlayerPrefs.SetString(POPUP_WINDOWS_DATA_KEY, Data.ToJsonObject().serialized);
            PlayerPrefs.Save();
        }
    }
}
