/*
 * Holds the saved popup rotation state and the friend-window dates, converting them to and from
 * JSON under fixed keys.
 */
using System;
using JsonObject;

namespace PopupWindows {
    public class PopupWindowsData {
        private const string LAST_OPENED_POPUP_WINDOW = "last_opened_popup_window";
        private const string INVITE_FRIENDS_WINDOW_LAST_DATE_KEY = "invite_friends_window_last_date";
        private const string LIVES_GIFT_WINDOW_LAST_DATE_KEY = "lives_gift_window_last_date";
        private const string IS_DATA_TRANSFERRED_FROM_ACTIONS_KEY = "is_data_transferred_from_actions";

        public PopupWindowType LastOpenedPopupWindow;
        public DateTime InviteFriendsWindowLastDate;
        public DateTime LivesGiftWindowLastDate;
        public bool IsDataTransferredFromActions;

        public PopupWindowsData(JSON json) {
            LastOpenedPopupWindow = (PopupWindowType) json.ToInt(LAST_OPENED_POPUP_WINDOW);
            // Dates are read back as strings and parsed with DateTime.Parse.
            InviteFriendsWindowLastDate = DateTime.Parse(json.ToString(INVITE_FRIENDS_WINDOW_LAST_DATE_KEY));
            LivesGiftWindowLastDate = DateTime.Parse(json.ToString(LIVES_GIFT_WINDOW_LAST_DATE_KEY));
            IsDataTransferredFromActions = json.ToBoolean(IS_DATA_TRANSFERRED_FROM_ACTIONS_KEY);
        }

        /// <summary>
        /// First-run defaults. Both dates lie at least a day back (today at 00:00 minus 1 day), so
        /// the 6-hour invite and 1-day gift waits are already over. IsDataTransferredFromActions
        /// stays false, so the ActionsData copy runs. The rotation starts after NoviceOffer.
        /// </summary>
        public PopupWindowsData() {
            InviteFriendsWindowLastDate = DateTime.Today.AddDays(-1);
            LivesGiftWindowLastDate = DateTime.Today.AddDays(-2);
            LastOpenedPopupWindow = PopupWindowType.NoviceOffer;
        }

        public JSON ToJsonObject() {
            var json = new JSON();
            // The enum is stored as its integer value.
            json.fields.Add(LAST_OPENED_POPUP_WINDOW, (int) LastOpenedPopupWindow);
            json.fields.Add(INVITE_FRIENDS_WINDOW_LAST_DATE_KEY, InviteFriendsWindowLastDate);
            json.fields.Add(LIVES_GIFT_WINDOW_LAST_DATE_KEY, LivesGiftWindowLastDate);
            json.fields.Add(IS_DATA_TRANSFERRED_FROM_ACTIONS_KEY, IsDataTransferredFromActions);
            return json;
        }
    }
}
