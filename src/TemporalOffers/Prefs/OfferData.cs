/*
 * Saved state for one offer: its type, purchase flag, last show dates by string key, start date
 * and whether it was available at the last check.
 */
using System;
using System.Collections.Generic;

namespace TemporalOffers.Prefs
{
    public class OfferData : IPlayerPrefsData
    {
        [JsonField(29)] public TemporalOfferType OfferType;
        [JsonField(29)] public bool IsPurchased;
        [JsonField(31)] public Dictionary<string, DateTime> LastShowDates = new Dictionary<string, DateTime>();
        [JsonField(31)] public DateTime StartDate;
        [JsonField(31)] public bool WasAvailableAtLastCheck;

        public OfferData()
        {
            // StartDate defaults to one year before the record is created, rather than
            // DateTime.MinValue.
            StartDate = DateTime.Now.AddYears(-1);
        }

        public OfferData(TemporalOfferType offerType) : this()
        {
            OfferType = offerType;
        }
    }
}
