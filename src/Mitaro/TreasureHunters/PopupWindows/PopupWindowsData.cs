/*
 * Holds the persisted popup state: the last opened window, the two social-popup timestamps and the
 * migration flag, converted to and from JSON. PopupWindowsDataHolder loads it from a single
 * PlayerPrefs string when one exists, otherwise builds defaults. Each WriteData saves the whole
 * object and flushes PlayerPrefs.
 */
using System;
using UnityEngine;

namespace Mitaro.TreasureHunters.PopupWindows
{
    public class PopupWindowsData
    {
        public PopupWindowType LastOpenedPopupWindow;
        public DateTime InviteFriendsWindowLastDate;
        public DateTime LivesGiftWindowLastDate;
        public bool IsDataTransferredFromActions = false;

        private const string LAST_OPENED_POPUP_WINDOW = "last_opened_popup_window";
        private const string INVITE_FRIENDS_WINDOW_LAST_DATE_KEY = "invite_friends_window_last_date";
        private const string LIVES_GIFT_WINDOW_LAST_DATE_KEY = "lives_gift_window_last_date";
        private const string IS_DATA_TRANSFERRED_FROM_ACTIONS_KEY = "is_data_transferred_from_actions";

        /// <summary>
        /// Expects both date keys to hold parseable strings, as ToJsonObject writes them;
        /// DateTime.Parse throws on a missing or malformed value.
        /// </summary>
        public PopupWindowsData(JsonObject.JSON json)
        {
            LastOpenedPopupWindow = (PopupWindowType)json.ToInt(LAST_OPENED_POPUP_WINDOW);
            InviteFriendsWindowLastDate = DateTime.Parse(json.ToString(INVITE_FRIENDS_WINDOW_LAST_DATE_KEY));
            LivesGiftWindowLastDate = DateTime.Parse(json.ToString(LIVES_GIFT_WINDOW_LAST_DATE_KEY));
            IsDataTransferredFromActions = json.ToBoolean(IS_DATA_TRANSFERRED_FROM_ACTIONS_KEY);
        }

        /// <summary>
        /// First-run defaults: the dates set one and two days before today's midnight let both
        /// social delays pass at once. Initialize's one-time migration then overwrites all three
        /// values with the ActionsData values.
        /// </summary>
        public PopupWindowsData()
        {
            InviteFriendsWindowLastDate = DateTime.Today.AddDays(-1);
            LivesGiftWindowLastDate = DateTime.Today.AddDays(-2);
            LastOpenedPopupWindow = PopupWindowType.NoviceOffer;
        }

        public JsonObject.JSON ToJsonObject()
        {
            var json = new JsonObject.JSON {
                fields = {
                    { LAST_OPENED_POPUP_WINDOW, (int)LastOpenedPopupWindow },
                    { INVITE_FRIENDS_WINDOW_LAST_DATE_KEY, InviteFriendsWindowLastDate },
                    { LIVES_GIFT_WINDOW_LAST_DATE_KEY, LivesGiftWindowLastDate },
                    { IS_DATA_TRANSFERRED_FROM_ACTIONS_KEY, IsDataTransferredFromActions }
                }
            };

            return json;
        }
    }

    public class PopupWindowsDataHolder
    {
        private const string POPUP_WINDOWS_DATA_KEY = "PopupWindowsData";
        public PopupWindowsData Data;

        public PopupWindowsDataHolder()
        {
            if (PlayerPrefs.HasKey(POPUP_WINDOWS_DATA_KEY)) {
                Data = new PopupWindowsData(new JsonObject.JSON(PlayerPrefs.GetString(POPUP_WINDOWS_DATA_KEY)));
            }
            else {
                Data = new PopupWindowsData();
            }
        }

        /// <summary>
        /// Saves the whole object and calls PlayerPrefs.Save, so each change is written out at
        /// once.
        /// </summary>
        public void WriteData()
        {
            PlayerPrefs.SetString(POPUP_WINDOWS_DATA_KEY, Data.ToJsonObject().serialized);
            PlayerPrefs.Save();
        }
    }
}
