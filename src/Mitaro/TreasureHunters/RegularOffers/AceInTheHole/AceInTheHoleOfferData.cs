/*
 * Holds the state of the time-limited offer and converts it to and from JSON under fixed string
 * keys. The JSON constructor and ToJsonObject must agree on keys and formats; StartDate is kept as
 * text.
 */
using System;
using JsonObject;

namespace Mitaro.TreasureHunters.RegularOffers.AceInTheHole
{
	public class AceInTheHoleOfferData : BaseOfferData
	{
		private const string START_DATE_KEY = "start_date";
		private const string MAPS_COUNT_KEY = "maps_count";
		private const string IS_USER_STARTED_PAYWALL_LEVEL_KEY = "is_user_started_paywall_level";
		private const string SEASON_WHEN_OFFER_STARTED_KEY = "season_when_offer_started";

		public DateTime StartDate;
		public int MapsCount;
		public bool IsUserStartedPaywallLevel; // оффер появляется после прохождения пейволл-уровня игроком, но только когда игрок впервые начинает катакомбы, до этого момента эта переменная равна false
		public int SeasonWhenOfferStarted;

		public AceInTheHoleOfferData()
		{
			// One day back puts a new entry past the 20-hour cooldown and outside the 15-minute
			// availability window.
			StartDate = DateTime.Now.AddDays(-1);
			SeasonWhenOfferStarted = -1;
		}

		public AceInTheHoleOfferData(JSON json) : base(json)
		{
			// Parses the text written by StartDate.ToString() in ToJsonObject, so both sides must
			// keep a matching format.
			StartDate = DateTime.Parse(json.ToString(START_DATE_KEY));
			MapsCount = json.ToInt(MAPS_COUNT_KEY);
			IsUserStartedPaywallLevel = json.ToBoolean(IS_USER_STARTED_PAYWALL_LEVEL_KEY);
			SeasonWhenOfferStarted = json.ToInt(SEASON_WHEN_OFFER_STARTED_KEY);
		}

		public override JSON ToJsonObject()
		{
			return new JSON {
				fields = {
					{ START_DATE_KEY, StartDate.ToString() },
					{ MAPS_COUNT_KEY, MapsCount },
					{ IS_USER_STARTED_PAYWALL_LEVEL_KEY, IsUserStartedPaywallLevel},
					{ SEASON_WHEN_OFFER_STARTED_KEY, SeasonWhenOfferStarted}
				}
			};
		}
	}
}
