/*
 * Serializable definition of one unusual offer, as stored in the offers config. It holds flags and
 * numbers such as required level, duration and priority, plus the window to open and nested
 * show-period and auto-start settings. It also lists product ids and languages. Its fields are
 * plain data here, and nothing in this type reads or enforces them.
 */
using System;
using System.Collections.Generic;
using Localizations;
using Purchasing.Products;
using UnusualOffers.Configs.Offers.AutomaticStart;
using UnusualOffers.Configs.Offers.ShowPeriod;
using Windows;

namespace UnusualOffers.Configs.Offers
{
	[Serializable]
	public class UnusualOffer
	{
		public UnusualOfferId OfferId;
		public bool IsActive;
		public int RequiredLevel;
		public bool UseDuration;
		public int Duration;
		public bool DisableIfPurchased;
		public bool ResetPurchasedFlagOnStart;
		public bool DontShowIfAnyOfferPurchased;
		public int Priority;
		public WindowId WindowId;
		public bool OnlyForSpecificLanguages;
		
		public ShowingPeriodSettingsCollection ShowingPeriodsSettings = new ShowingPeriodSettingsCollection();
		public AutoStartSettingsCollection AutoStartSettings = new AutoStartSettingsCollection();
		public List<ProductId> Products = new List<ProductId>();
		public List<LanguageId> Languages = new List<LanguageId>();
	}
}
