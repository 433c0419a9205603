/*
 * Saved state for season offers, round-tripped through JSON. It holds the time of the last popup
 * for each show path, plus one OfferData per offer with its purchased flag and, for periodic
 * offers, the start of the current cycle. Each class has a default constructor for a fresh record,
 * a JSON constructor, and a ToJsonObject that writes the same keys. Dates are written with
 * DateTime.ToString and read back with DateTime.Parse.
 */
using System;
using System.Collections.Generic;

public class SeasonOffersData
{
    private const string LAST_SHOW_DATE_AS_POPUP_AFTER_APPSTART_OR_UNPAUSE_KEY = "last_show_date_as_popup_after_appstart_or_unpause";
    private const string LAST_SHOW_DATE_AS_POPUP_AFTER_LEVEL_KEY = "last_show_date_as_popup_after_level";
    private const string OFFERS_DATA_KEY = "offers_data_key";

    public DateTime LastShowDateAsPopupAfterAppStartOrUnpause;
    public DateTime LastShowDateAsPopupAfterLevel;
    public List<OfferData> OffersData = new List<OfferData>();


    public SeasonOffersData()
    {
        // Dating both one day back lets the first checks in TryOpenSeasonOfferWindow pass: more
        // than a day since the app-start popup, and more than an hour since the after-level one.
        LastShowDateAsPopupAfterAppStartOrUnpause = DateTime.Now.AddDays(-1d);
        LastShowDateAsPopupAfterLevel = DateTime.Now.AddDays(-1d);
    }

    public SeasonOffersData(JsonObject.JSON json)
    {
        LastShowDateAsPopupAfterAppStartOrUnpause = DateTime.Parse(json.ToString(LAST_SHOW_DATE_AS_POPUP_AFTER_APPSTART_OR_UNPAUSE_KEY));
        LastShowDateAsPopupAfterLevel = DateTime.Parse(json.ToString(LAST_SHOW_DATE_AS_POPUP_AFTER_LEVEL_KEY));

        var offersJson = json.ToArray<JsonObject.JSON>(OFFERS_DATA_KEY);
        foreach (var offerJson in offersJson)
            OffersData.Add(new OfferData(offerJson));
    }

    public JsonObject.JSON ToJsonObject()
    {
        var json = new JsonObject.JSON();
        json.fields.Add(LAST_SHOW_DATE_AS_POPUP_AFTER_APPSTART_OR_UNPAUSE_KEY, LastShowDateAsPopupAfterAppStartOrUnpause.ToString());
        json.fields.Add(LAST_SHOW_DATE_AS_POPUP_AFTER_LEVEL_KEY, LastShowDateAsPopupAfterLevel.ToString());
        // Offers are written as an array in list order, and the JSON constructor reads them back
        // in that order.
        var dataArray = new JsonObject.JSON[OffersData.Count];
        for (int i = 0; i < OffersData.Count; i++)
            dataArray[i] = OffersData[i].ToJsonObject();
        json.fields.Add(OFFERS_DATA_KEY, dataArray);
        return json;
    }

    public class OfferData
    {
        private const string OFFER_TYPE_KEY = "offer_type";
        private const string IS_PURCHASED_KEY = "is_purchased";
        private const string PERIOD_DATA_KEY = "period_data";
        private const string IS_PERIODIC_KEY = "is_periodic";

        public SeasonOfferType OfferType;
        public bool IsPurchased;
        /// <summary>
        /// IsPeriodic decides on load whether period data is read, while ToJsonObject writes Period
        /// only when it is present.
        /// </summary>
        public bool IsPeriodic;
        public PeriodData Period;

        public OfferData(SeasonOfferType offerType, bool isPeriodic)
        {
            OfferType = offerType;
            IsPeriodic = isPeriodic;
            if (IsPeriodic)
                Period = new PeriodData();
        }

        public OfferData(JsonObject.JSON json)
        {
            // IsPeriodic is read first because it controls whether the period object is parsed.
            IsPeriodic = json.ToBoolean(IS_PERIODIC_KEY);
            IsPurchased = json.ToBoolean(IS_PURCHASED_KEY);
            // The type is stored as an int here, whereas the offer definitions store it by name.
            OfferType = (SeasonOfferType)json.ToInt(OFFER_TYPE_KEY);
            if (IsPeriodic)
                Period = new PeriodData(json.ToJSON(PERIOD_DATA_KEY));
        }

        public JsonObject.JSON ToJsonObject()
        {
            var json = new JsonObject.JSON();
            json.fields.Add(IS_PERIODIC_KEY, IsPeriodic);
            json.fields.Add(IS_PURCHASED_KEY, IsPurchased);
            json.fields.Add(OFFER_TYPE_KEY, (int)OfferType);
            if (Period != null)
            {
                json.fields.Add(PERIOD_DATA_KEY, Period.ToJsonObject());
            }
            return json;
        }

        public class PeriodData
        {
            private const string START_DATE_KEY = "start_date_key";

            public DateTime StartDate;

            public PeriodData()
            {
                // A new cycle starts at creation time.
                StartDate = DateTime.Now;
            }

            public PeriodData(JsonObject.JSON json)
            {
                StartDate = DateTime.Parse(json.ToString(START_DATE_KEY));
            }

            public JsonObject.JSON ToJsonObject()
            {
                var json = new JsonObject.JSON();
                json.fields.Add(START_DATE_KEY, StartDate.ToString());
                return json;
            }
        }
    }
}
