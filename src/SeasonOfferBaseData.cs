/*
 * Definition of one season offer built from a JSON entry. It holds which offer it is, whether it
 * is active, the season and level from which it applies, and the shop items whose purchase counts
 * as buying it. Period data is optional. Enum values are stored as names and parsed with
 * Enum.Parse, which throws on an unknown name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SeasonOfferBaseData
{
    private const string OFFER_TYPE_KEY = "offer_type";
    private const string IS_ACTIVE_KEY = "is_active";
    private const string START_SEASON_KEY = "start_season";
    private const string START_LEVEL_KEY = "start_level";
    private const string PURCHASES_KEY = "purchases";
    private const string PERIOD_DATA_KEY = "period_data";

    public SeasonOfferType OfferType;
    public bool IsActive;
    public int StartSeason;
    public int StartLevel;
    public SeasonOfferPeriodData PeriodData;
    public List<ShopType> Purchases = new List<ShopType>();


    public SeasonOfferBaseData(JsonObject.JSON json)
    {
        OfferType = (SeasonOfferType)Enum.Parse(typeof(SeasonOfferType), json.ToString(OFFER_TYPE_KEY));
        IsActive = json.ToBoolean(IS_ACTIVE_KEY);
        StartSeason = json.ToInt(START_SEASON_KEY);
        StartLevel = json.ToInt(START_LEVEL_KEY);

        var purchases = json.ToArray<string>(PURCHASES_KEY);
        foreach (var p in purchases)
            Purchases.Add((ShopType)Enum.Parse(typeof(ShopType), p));

        var periodDataJson = json.ToJSON(PERIOD_DATA_KEY);
        // PeriodData stays null when the period entry serializes empty, and SeasonOffersController
        // treats a null PeriodData as a non-periodic offer.
        if (!string.IsNullOrEmpty(periodDataJson.serialized))
            PeriodData = new SeasonOfferPeriodData(periodDataJson);
    }
}
