/*
 * Saved state of the timed offer, read from and written to JSON by key on top of BaseOfferData.
 */
using System;
using JsonObject;

namespace RegularOffers.AceInTheHole
{
	public class AceInTheHoleOfferData : BaseOfferData
	{
		private const string START_DATE_KEY = "start_date";
		private const string MAPS_COUNT_KEY = "maps_count";
		private const string IS_USER_STARTED_PAYWALL_LEVEL_KEY = "is_user_started_paywall_level";
		private const string SEASON_WHEN_OFFER_STARTED_KEY = "season_when_offer_started";

		public DateTime StartDate;
		public int MapsCount;
		public bool IsUserStartedPaywallLevel;
		public int SeasonWhenOfferStarted;

		public AceInTheHoleOfferData()
		{
			// A start one day back puts fresh data past the 20-hour start cooldown, while its
			// 15-minute display window has already closed.
			StartDate = DateTime.Now.AddDays(-1);
			SeasonWhenOfferStarted = -1;
		}

		public AceInTheHoleOfferData(JSON json) : base(json)
		{
			// StartDate is written with DateTime.ToString() and read with DateTime.Parse, and both
			// use the current culture's format.
			StartDate = DateTime.Parse(json.ToString(START_DATE_KEY));
			MapsCount = json.ToInt(MAPS_COUNT_KEY);
			IsUserStartedPaywallLevel = json.ToBoolean(IS_USER_STARTED_PAYWALL_LEVEL_KEY);
			SeasonWhenOfferStarted = json.ToInt(SEASON_WHEN_OFFER_STARTED_KEY);
		}

		public override JSON ToJsonObject()
		{
			return new JSON
			{
				fields =
				{
					{ START_DATE_KEY, StartDate.ToString() },
					{ MAPS_COUNT_KEY, MapsCount },
					{ IS_USER_STARTED_PAYWALL_LEVEL_KEY, IsUserStartedPaywallLevel },
					{ SEASON_WHEN_OFFER_STARTED_KEY, SeasonWhenOfferStarted },
				}
			};
		}
	}
}
