/*
 * Saved state for one regular offer: a start date, a map count, whether the paywall level was
 * started, and the season in which the offer started. The default constructor builds a fresh
 * record. The JSON constructor and ToJsonObject share the four key constants.
 */
using System;

namespace RegularOffers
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

		/// <summary>
		/// A fresh record is dated one day before now and uses season -1 instead of the int default
		/// 0, while MapsCount and the paywall flag keep their defaults of 0 and false.
		/// </summary>
		public AceInTheHoleOfferData()
		{
			StartDate = DateTime.Now.AddDays(-1d);
			SeasonWhenOfferStarted = -1;
		}

		public AceInTheHoleOfferData(JsonObject.JSON json) : base(json)
		{
			// The date text is read with DateTime.Parse, and ToJsonObject writes it with
			// DateTime.ToString; both follow the current culture.
			StartDate = DateTime.Parse(json.ToString(START_DATE_KEY));
			MapsCount = json.ToInt(MAPS_COUNT_KEY);
			IsUserStartedPaywallLevel = json.ToBoolean(IS_USER_STARTED_PAYWALL_LEVEL_KEY);
			SeasonWhenOfferStarted = json.ToInt(SEASON_WHEN_OFFER_STARTED_KEY);
		}

		public override JsonObject.JSON ToJsonObject()
		{
			var json = new JsonObject.JSON();
			json.fields.Add(START_DATE_KEY, StartDate.ToString());
			json.fields.Add(MAPS_COUNT_KEY, MapsCount);
			json.fields.Add(IS_USER_STARTED_PAYWALL_LEVEL_KEY, IsUserStartedPaywallLevel);
			json.fields.Add(SEASON_WHEN_OFFER_STARTED_KEY, SeasonWhenOfferStarted);
			return json;
		}
	}
}
