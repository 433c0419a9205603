/*
 * Holds offer purchase flags, the last opened offer window and two popup timestamps, and converts
 * them to and from a JSON object under fixed string keys. PopupWindowsController copies its
 * last-window and date fields into PopupWindowsData once, during its first Initialize.
 */
using System;
using Mitaro.TreasureHunters.RegularOffers.Fairytale;

namespace Mitaro.TreasureHunters.PopupWindows
{
    [Obsolete("Not used anymore. Shared between popup windows and regular offers.")]
    public class ActionsData
    {
        public bool IsNoviceOfferPuchased;
        public bool IsAdventureOfferPurchased;
        public bool IsFairytaleOfferPurchased;
        public PopupWindowType LastOpenedOfferWindow;
        public FairytaleOfferType LastOpenedFairytaleOfferType;
        public DateTime InviteFriendsWindowLastDate;
        public DateTime LivesGiftWindowLastDate;

        /// <summary>
        /// The stored keys differ from the field names: the first and second action keys hold the
        /// Novice and Adventure flags.
        /// </summary>
        private const string IS_FIRST_ACTION_PURCHASED_KEY = "first_action_purchased";
        private const string IS_SECOND_ACTION_PURCHASED_KEY = "second_action_purchased";
        private const string IS_FAIRYTALE_OFFER_PURCHASED_KEY = "fairytale_offer_purchased";
        private const string LAST_OPENED_OFFER_WINDOW = "last_opened_window";
        private const string LAST_OPENED_FAIRYTALE_OFFER_TYPE_KEY = "last_opened_fairytale_type";
        private const string INVITE_FRIENDS_WINDOW_LAST_DATE_KEY = "invite_friends_window_last_date";
        private const string LIVES_GIFT_WINDOW_LAST_DATE_KEY = "lives_gift_window_last_date";

        /// <summary>
        /// Enum fields are cast from the stored int as is, so an int outside the enum passes the
        /// cast unchanged.
        /// </summary>
        public void ReadFromJson(JsonObject.JSON json)
        {
            IsNoviceOfferPuchased = json.ToBoolean(IS_FIRST_ACTION_PURCHASED_KEY);
            IsAdventureOfferPurchased = json.ToBoolean(IS_SECOND_ACTION_PURCHASED_KEY);
            IsFairytaleOfferPurchased = json.ToBoolean(IS_FAIRYTALE_OFFER_PURCHASED_KEY);
            LastOpenedOfferWindow = (PopupWindowType)json.ToInt(LAST_OPENED_OFFER_WINDOW);
            LastOpenedFairytaleOfferType = (FairytaleOfferType)json.ToInt(LAST_OPENED_FAIRYTALE_OFFER_TYPE_KEY);

            // A missing or empty invite date defaults to midnight yesterday, at least 24 hours
            // back, so the six-hour invite delay is already met.
            var inviteFriendsDateJson = json.ToString(INVITE_FRIENDS_WINDOW_LAST_DATE_KEY);

            if (!string.IsNullOrEmpty(inviteFriendsDateJson)) {
                InviteFriendsWindowLastDate = DateTime.Parse(inviteFriendsDateJson);
            }
            else {
                InviteFriendsWindowLastDate = DateTime.Today.AddDays(-1);
            }

            // A missing lives-gift date defaults to midnight two days back, so at least 48 hours
            // have passed and the one-day delay is met.
            var livesGiftDateJson = json.ToString(LIVES_GIFT_WINDOW_LAST_DATE_KEY);

            if (!string.IsNullOrEmpty(livesGiftDateJson)) {
                LivesGiftWindowLastDate = DateTime.Parse(livesGiftDateJson);
            }
            else {
                LivesGiftWindowLastDate = DateTime.Today.AddDays(-2);
            }
        }

        /// <summary>
        /// Writes the same seven keys that ReadFromJson reads. Enums are stored as ints, and dates
        /// are passed as DateTime values for the JSON writer to format.
        /// </summary>
        public JsonObject.JSON ToJsonObject()
        {
            var json = new JsonObject.JSON {
                fields = {
                    { IS_FIRST_ACTION_PURCHASED_KEY, IsNoviceOfferPuchased },
                    { IS_SECOND_ACTION_PURCHASED_KEY, IsAdventureOfferPurchased },
                    { LAST_OPENED_OFFER_WINDOW, (int)LastOpenedOfferWindow },
                    { IS_FAIRYTALE_OFFER_PURCHASED_KEY, IsFairytaleOfferPurchased },
                    { LAST_OPENED_FAIRYTALE_OFFER_TYPE_KEY, (int)LastOpenedFairytaleOfferType },
                    { INVITE_FRIENDS_WINDOW_LAST_DATE_KEY, InviteFriendsWindowLastDate },
                    { LIVES_GIFT_WINDOW_LAST_DATE_KEY, LivesGiftWindowLastDate }
                }
            };

            return json;
        }
    }
}
