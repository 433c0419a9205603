/*
 * Two records that save popup-window state to a JSON object and restore it, each reading back
 * under the same string keys it writes. ActionsData keeps three offer purchase flags, the last
 * opened offer window and fairytale offer type, and two window dates. PopupWindowsData keeps the
 * last opened window, the same two date keys and a transfer flag. Enum fields are stored as ints
 * and cast back when read.
 */
using System;
using JsonObject;

namespace PopupWindows
{
	[Obsolete("Not used anymore. Shared between popup windows and regular offers.")]
	public class ActionsData
	{
		public bool IsNoviceOfferPuchased;
		public bool IsAdventureOfferPurchased;
		public bool IsFairytaleOfferPurchased;
		public PopupWindowType LastOpenedOfferWindow;
		public RegularOffers.Fairytale.FairytaleOfferType LastOpenedFairytaleOfferType;
		public DateTime InviteFriendsWindowLastDate;
		public DateTime LivesGiftWindowLastDate;
		
		/// <summary>
		/// The stored keys differ from the field names, so first and second map to the Novice and
		/// Adventure flags; renaming a key string would stop earlier saved values from being read.
		/// </summary>
		private const string IS_FIRST_ACTION_PURCHASED_KEY = "first_action_purchased";
		private const string IS_SECOND_ACTION_PURCHASED_KEY = "second_action_purchased";
		private const string IS_FAIRYTALE_OFFER_PURCHASED_KEY = "fairytale_offer_purchased";
		private const string LAST_OPENED_OFFER_WINDOW = "last_opened_window";
		private const string LAST_OPENED_FAIRYTALE_OFFER_TYPE_KEY = "last_opened_fairytale_type";
		private const string INVITE_FRIENDS_WINDOW_LAST_DATE_KEY = "invite_friends_window_last_date";
		private const string LIVES_GIFT_WINDOW_LAST_DATE_KEY = "lives_gift_window_last_date";
		
		public ActionsData() { }
    
		public void ReadFromJson(JSON json)
		{
			IsNoviceOfferPuchased              = json.ToBoolean(IS_FIRST_ACTION_PURCHASED_KEY);
			IsAdventureOfferPurchased          = json.ToBoolean(IS_SECOND_ACTION_PURCHASED_KEY);
			IsFairytaleOfferPurchased          = json.ToBoolean(IS_FAIRYTALE_OFFER_PURCHASED_KEY);
			// The int is cast without checking that it is a defined member of the enum.
			LastOpenedOfferWindow              = (PopupWindowType)json.ToInt(LAST_OPENED_OFFER_WINDOW);
			LastOpenedFairytaleOfferType       = (RegularOffers.Fairytale.FairytaleOfferType)json.ToInt(LAST_OPENED_FAIRYTALE_OFFER_TYPE_KEY);

            // An empty or absent date string falls back to a date before today: yesterday for the
            // invite window and two days ago for lives, so with today as day D they become D-1 and
            // D-2.
            string invite_dateString = json.ToString(INVITE_FRIENDS_WINDOW_LAST_DATE_KEY);
            if (!String.IsNullOrEmpty(invite_dateString))
                InviteFriendsWindowLastDate = DateTime.Parse(invite_dateString);
            else
                InviteFriendsWindowLastDate = DateTime.Today.AddDays(-1);

            string lives_dateString = json.ToString(LIVES_GIFT_WINDOW_LAST_DATE_KEY);
            if (!String.IsNullOrEmpty(lives_dateString))
                LivesGiftWindowLastDate = DateTime.Parse(lives_dateString);
            else
                LivesGiftWindowLastDate = DateTime.Today.AddDays(-2);
		}
    
		public JSON ToJsonObject()
		{
			// Dates are written as DateTime values but read back through ToString and
			// DateTime.Parse, so that string form must parse.
			return new JSON {
			   fields = {
					   {IS_FIRST_ACTION_PURCHASED_KEY, IsNoviceOfferPuchased},
               			   {IS_SECOND_ACTION_PURCHASED_KEY, IsAdventureOfferPurchased},
			           	   {LAST_OPENED_OFFER_WINDOW, (int)LastOpenedOfferWindow},
					   {IS_FAIRYTALE_OFFER_PURCHASED_KEY, IsFairytaleOfferPurchased},
					   {LAST_OPENED_FAIRYTALE_OFFER_TYPE_KEY, (int)LastOpenedFairytaleOfferType},
					   {INVITE_FRIENDS_WINDOW_LAST_DATE_KEY, InviteFriendsWindowLastDate},
					   {LIVES_GIFT_WINDOW_LAST_DATE_KEY, LivesGiftWindowLastDate}
					 }
			};
		}
	}
	
	public class PopupWindowsData
	{
		public PopupWindowType LastOpenedPopupWindow;
		public DateTime InviteFriendsWindowLastDate;
		public DateTime LivesGiftWindowLastDate;
		public bool IsDataTransferredFromActions;

		private const string LAST_OPENED_POPUP_WINDOW = "last_opened_popup_window";
		private const string INVITE_FRIENDS_WINDOW_LAST_DATE_KEY = "invite_friends_window_last_date";
		private const string LIVES_GIFT_WINDOW_LAST_DATE_KEY = "lives_gift_window_last_date";
		private const string IS_DATA_TRANSFERRED_FROM_ACTIONS_KEY = "is_data_transferred_from_actions";

		/// <summary>
		/// Unlike ReadFromJson, there is no fallback here, so both date keys must hold parseable
		/// strings or DateTime.Parse throws.
		/// </summary>
		public PopupWindowsData(JSON json)
		{
			LastOpenedPopupWindow       = (PopupWindowType)json.ToInt(LAST_OPENED_POPUP_WINDOW);
			InviteFriendsWindowLastDate = DateTime.Parse(json.ToString(INVITE_FRIENDS_WINDOW_LAST_DATE_KEY));
			LivesGiftWindowLastDate     = DateTime.Parse(json.ToString(LIVES_GIFT_WINDOW_LAST_DATE_KEY));
			IsDataTransferredFromActions = json.ToBoolean(IS_DATA_TRANSFERRED_FROM_ACTIONS_KEY);
		}

		/// <summary>
		/// Uses the same D-1 and D-2 date defaults as ActionsData.ReadFromJson, and leaves
		/// IsDataTransferredFromActions false.
		/// </summary>
		public PopupWindowsData()
		{
			InviteFriendsWindowLastDate = DateTime.Today.AddDays(-1);
			LivesGiftWindowLastDate     = DateTime.Today.AddDays(-2);
			LastOpenedPopupWindow = PopupWindowType.NoviceOffer;
		}

		/// <summary>
		/// Writes exactly the four keys that the JSON constructor reads.
		/// </summary>
		public JSON ToJsonObject()
		{
			return new JSON {
				fields = {
					{LAST_OPENED_POPUP_WINDOW, (int)LastOpenedPopupWindow},
					{INVITE_FRIENDS_WINDOW_LAST_DATE_KEY, InviteFriendsWindowLastDate},
					{LIVES_GIFT_WINDOW_LAST_DATE_KEY, LivesGiftWindowLastDate},
					{IS_DATA_TRANSFERRED_FROM_ACTIONS_KEY, IsDataTransferredFromActions}
				}
			};
		}
	}
}
