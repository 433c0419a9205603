/*
 * Serializable configuration for one temporal offer: its type and active flag, required level,
 * optional duration, purchase rules and items, language filter, priority, show-period and
 * automatic-start settings, and the window it opens. The nested lists and settings objects start
 * empty rather than null.
 */
using System;
using System.Collections.Generic;
using Windows;

namespace TemporalOffers
{
    [Serializable]
    public class Offer
    {
        public TemporalOfferType OfferType;
        public bool IsActive;
        public int RequiredLevel;
        public bool UseDuration;
        public int Duration;
        public bool DisableIfPurchased;
        public bool ResetPurchasedFlagOnStart;
        public bool DontShowIfAnyOfferPurchased;
        public List<ShopItemType> Purchases = new List<ShopItemType>();
        public List<Language.LangType> Languages = new List<Language.LangType>();
        public int Priority;
        public ShowPeriodSettings ShowPeriodSettings = new ShowPeriodSettings();
        public AutomaticStartSettings AutomaticStartSettings = new AutomaticStartSettings();
        public WindowType WindowType;
        public bool ShowForSpecificLanguages;
    }
}
