/*
 * Decides which timed offers are running and which may be shown at a given show place, then opens
 * their windows one after another by priority. Offer definitions come from the database, while
 * per-offer runtime state (running flag, start date, purchased flag, last show time per
 * show-period setting) lives in the prefs holder and is written back after changes.
 * UpdatePrefsData expires running offers whose duration has passed and then starts offers whose
 * automatic rule is met; Initialize and purchases both run it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Language;
using TemporalOffers.Events;
using TemporalOffers.EventHandlers;
using TemporalOffers.Prefs;
using UnityEngine;
using Utilities;
using Windows;
using Windows.RegularOffers;
using Windows.SeasonOffer;
using Zenject;

namespace TemporalOffers {
	public class TemporalOffersController : ITemporalOffersController, IInitializable {
		private const string OFFERS_DATA_PATH = "offers";
		
		private readonly IWindowsController _windowsController;
		private readonly IInstantiator _instantiator;
		private readonly PlayerPrefsDataHolder<Prefs.TemporalOffersData> _dataHolder;
		private readonly TemporalOffersDatabase _database;
		private readonly LevelEvents _levelEvents;

		public TemporalOffersController(IWindowsController windowsController, 
		                                IInstantiator instantiator, 
		                                PlayerPrefsDataHolder<Prefs.TemporalOffersData> dataHolder, 
		                                TemporalOffersDatabase database, 
		                                LevelEvents levelEvents) {
			_windowsController = windowsController;
			_instantiator = instantiator;
			_dataHolder = dataHolder;
			_database = database;
			_levelEvents = levelEvents;
		}
		
		/// <summary>
		/// Registers the offer event handlers, then runs UpdatePrefsData so every active offer has
		/// a prefs entry before other methods look it up.
		/// </summary>
		public void Initialize() {
			EventSubscriptions.Add<WriteSeasonOfferPurchased>();
			EventSubscriptions.Add<OnApplicationUnpausedEventHandler>();
			EventSubscriptions.Add<TryToStartOffer>();
			EventSubscriptions.Add<WriteLevelEvent>();
			EventSubscriptions.Add<ResetLevelEvents>();
			
			UpdatePrefsData();
		}
		
		public Action OnSavedDataUpdated { get; set; }

		/// <summary>
		/// Returns false when no offer survives availability, the show-period check for callReason
		/// and, after a purchase this session, the DontShowIfAnyOfferPurchased filter; true means
		/// the first window was opened.
		/// </summary>
		public bool TryShowOffers(PopupWindowShowPlace callReason, Action callback = null) {
			List<Offer> availableOffers = GetAvailableOffers();
			if (availableOffers.Count == 0) {
				return false;
			}
			
			CheckShowPeriodSettings(availableOffers, callReason);

			if (_dataHolder.Data.IsAnyOfferPurchasedInThisSession) {
				availableOffers.RemoveAll(o => o.DontShowIfAnyOfferPurchased);
			}
			
			if (availableOffers.Count == 0) {
				return false;
			}

			InvokeOffersInPriorityOrder(availableOffers, callReason, callback);
			return true;
		}

		/// <summary>
		/// Zero when the offer is not marked running, a very large span when it has no duration,
		/// else start plus Duration minus now. For example, start 10:00, Duration 7200 and now
		/// 11:30 give 30 minutes; the result can go negative until the next UpdatePrefsData expires
		/// the offer.
		/// </summary>
		public TimeSpan GetTimeUntilEnd(TemporalOfferType offerType) {
			Offer offer = _database.data.GetOffer(offerType);
			OfferData prefsOfferData = _dataHolder.Data.GetOffer(offerType);
			
			if (!prefsOfferData.WasAvailableAtLastCheck) {
				return new TimeSpan();
			}
			
			return !offer.UseDuration ? new TimeSpan(999, 999, 999, 999, 999) 
									  : prefsOfferData.StartDate.AddSeconds(offer.Duration) - DateTime.Now;
		}

		public void WriteOfferPurchased(PurchaseData data) {
			// The purchased product maps to the first offer listing it in Purchases; a product no
			// offer lists is ignored.
			Offer purchasedOffer = _database.data.Offers.Collection.FirstOrDefault(c => c.Purchases.Contains(data.Type));

			if (purchasedOffer == null) {
				return;
			}

			TemporalOfferType type = purchasedOffer.OfferType;
			_dataHolder.Data.Offers.FirstOrDefault(c => c.OfferType == type).IsPurchased = true;
			_dataHolder.WriteData();
			// TryShowOffers reads this flag to drop offers marked DontShowIfAnyOfferPurchased.
			_dataHolder.Data.IsAnyOfferPurchasedInThisSession = true;
			EventPublisher.Publish(new TemporalOfferPurchasedEvent(type));
			
			UpdatePrefsData();
		}

		public bool IsOfferAvailable(TemporalOfferType offerType) {
			Offer offer = _database.data.GetOffer(offerType);
			return IsOfferAvailable(offer);
		}

		/// <summary>
		/// Disabling runs first because it creates missing prefs entries, which TryToEnableOffers
		/// reads without a null check, and because it clears expired offers so an automatic rule
		/// can restart them in the same call.
		/// </summary>
		public void UpdatePrefsData() {
			TryToDisableOffers();
			TryToEnableOffers();

			if (OnSavedDataUpdated != null) {
				OnSavedDataUpdated();
			}
		}

		/// <summary>
		/// Starts the offer now even if it is already running, which resets its start date and show
		/// times; missing or inactive offers are ignored.
		/// </summary>
		public void StartOffer(TemporalOfferType offerType) {
			Offer offer = _database.data.GetOffer(offerType);

			if (offer == null || !offer.IsActive) {
				return;
			}
			
			OfferData prefsDataOffer = _dataHolder.Data.GetOffer(offerType);
			WriteStartOfferToPrefsData(offer, prefsDataOffer, DateTime.Now);
		}
		
		private void InvokeOffersInPriorityOrder(List<Offer> offers, PopupWindowShowPlace callReason, Action callback) {
			// Highest Priority first; LINQ ordering is stable, so equal priorities keep database
			// order.
			offers = offers.OrderByDescending(o => o.Priority).ToList();
			
			List<Action> invokes = new List<Action>();

			// Every action captures this one variable, so each shows offers[i] and then advances
			// i. Resetting i to 0 makes the first call open the top offer with invokes[1] as its
			// callback, and the last passes on the caller's callback. With three offers, 0 gets
			// invokes[1], 1 gets invokes[2] and 2 gets callback.
			int i;
			for (i = 0; i < offers.Count; i++) {
				Action action = () => {
					Offer offer = offers[i];
					WriteLastShowDate(offer, callReason, DateTime.Now);
					Action c = i == (offers.Count - 1) ? callback : invokes[i + 1];
					i++;
					_windowsController.OpenWindow(offer.WindowType, new SeasonOfferWindowParams(c, callReason));
				};

				invokes.Add(action);
			}
			
			i = 0;
			invokes[invokes.Count - 1]();
		}

		private void CheckShowPeriodSettings(List<Offer> offers, PopupWindowShowPlace callReason) {
			int i = 0;
			// The index advances only when the offer is kept, so no element is skipped after a
			// removal.
			while (i < offers.Count) {
				if (!IsShowPeriodSettingsValid(offers[i], callReason)) {
					offers.RemoveAt(i);
				} else {
					i++;
				}
			}
		}
		
		/// <summary>
		/// Only the first setting whose CallReasons contains callReason counts, and none means no
		/// show there. An unseen setting id is seeded one year back and saved, so its first check
		/// passes unless ShowPeriod exceeds that year.
		/// </summary>
		private bool IsShowPeriodSettingsValid(Offer offer, PopupWindowShowPlace callReason) {
			OfferData prefsOfferData = _dataHolder.Data.GetOffer(offer.OfferType);
			ShowPeriodSetting settings = offer.ShowPeriodSettings.Settings.FirstOrDefault(s => s.CallReasons.Contains(callReason));
			
			if (settings == null) {
				return false;
			}

			if (!prefsOfferData.LastShowDates.ContainsKey(settings.Id)) {
				prefsOfferData.LastShowDates.Add(settings.Id, DateTime.Now.AddYears(-1));
				_dataHolder.WriteData();
			}
			
			// After a level, a setting with CheckLevelEvents also needs LevelEvents to ask for an
			// offer.
			if (callReason == PopupWindowShowPlace.AfterLevel && !_levelEvents.NeedToShowOffer && settings.CheckLevelEvents) {
				return false;
			}
			
			// Strictly later than last show plus ShowPeriod seconds: with ShowPeriod 3600 and a
			// last show at 10:00, the offer is blocked until after 11:00.
			return DateTime.Now > prefsOfferData.LastShowDates[settings.Id].AddSeconds(settings.ShowPeriod);
		}
		
		private void WriteLastShowDate(Offer offer, PopupWindowShowPlace callReason, DateTime dateTime) {
			OfferData prefsOfferData = _dataHolder.Data.GetOffer(offer.OfferType);
			ShowPeriodSetting settings = offer.ShowPeriodSettings.Settings.FirstOrDefault(s => s.CallReasons.Contains(callReason));
			
			if (settings == null) {
				return;
			}
			
			prefsOfferData.LastShowDates[settings.Id] = dateTime;
			_dataHolder.WriteData();
		}
		
		/// <summary>
		/// Marks the offer running from dateTime and moves every stored show time back one year, so
		/// each setting passes its period check again after a start.
		/// </summary>
		private void WriteStartOfferToPrefsData(Offer offer, OfferData prefsOfferData, DateTime dateTime) {
			prefsOfferData.WasAvailableAtLastCheck = true;
			prefsOfferData.StartDate = dateTime;
			
			if (offer.ResetPurchasedFlagOnStart) {
				prefsOfferData.IsPurchased = false;
			}
			
			List<string> ids = prefsOfferData.LastShowDates.Keys.ToList();
			foreach (string id in ids) {
				prefsOfferData.LastShowDates[id] = DateTime.Now.AddYears(-1);
			}
			
			_dataHolder.WriteData();
			
			Log.Info("Offer " + offer.OfferType + " started", LogContext.Offers);
		}

		/// <summary>
		/// Checks the duration against the clock itself, so an offer past its end is unavailable
		/// even before TryToDisableOffers clears its flag.
		/// </summary>
		private bool IsOfferAvailable(Offer offer) {
			if (offer == null || !offer.IsActive || !IsRequiredLevelOpened(offer)) {
				return false;
			}

			OfferData prefsDataOffer = _dataHolder.Data.Offers.FirstOrDefault(c => c.OfferType == offer.OfferType);
			
			bool available = true;
			
			if (!prefsDataOffer.WasAvailableAtLastCheck) {
				available = false;
			} else {
				if (offer.UseDuration && DateTime.Now > prefsDataOffer.StartDate.AddSeconds(offer.Duration)) {
					available = false;
				}
			}

			if (offer.DisableIfPurchased && prefsDataOffer.IsPurchased) {
				available = false;
			}

			if (offer.ShowForSpecificLanguages && !offer.Languages.Contains(LanguageController.CurrentLanguage)) {
				available = false;
			}

			return available;
		}
		
		/// <summary>
		/// Also gives each active offer a prefs entry if it has none; all changes are saved in one
		/// write after the loop.
		/// </summary>
		private void TryToDisableOffers() {
			foreach (Offer offer in _database.data.Offers.Collection) {
				if (!offer.IsActive) {
					continue;
				}
				
				OfferData prefsOffer = _dataHolder.Data.GetOffer(offer.OfferType);

				if (prefsOffer == null) {
					prefsOffer = new OfferData(offer.OfferType);
					_dataHolder.Data.Offers.Add(prefsOffer);
				}
				
				if (prefsOffer.WasAvailableAtLastCheck && offer.UseDuration && DateTime.Now > prefsOffer.StartDate.AddSeconds(offer.Duration)) {
					prefsOffer.WasAvailableAtLastCheck = false;
				}
			}
			
			_dataHolder.WriteData();
		}
		
		/// <summary>
		/// Each rule fires only while the offer is not running, so once one rule starts it, the
		/// later rules in that pass skip it.
		/// </summary>
		private void TryToEnableOffers() {
			foreach (Offer offer in _database.data.Offers.Collection) {
				if (!offer.IsActive) {
					continue;
				}
				
				OfferData prefsOffer = _dataHolder.Data.Offers.FirstOrDefault(o => o.OfferType == offer.OfferType);

				foreach (AutomaticStartSetting setting in offer.AutomaticStartSettings.Settings) {
					switch (setting.Type) {
						case AutomaticStartType.Now: {
							if (!prefsOffer.WasAvailableAtLastCheck) {
								WriteStartOfferToPrefsData(offer, prefsOffer, DateTime.Now);
							}	  
						}
							break;

						// For example, with TimeAfterLastStart 86400, an offer started at noon
						// that has since expired may restart from noon the next day.
						case AutomaticStartType.SpecificTimeAfterLastStart: {
							if (!prefsOffer.WasAvailableAtLastCheck && DateTime.Now >= prefsOffer.StartDate.AddSeconds(setting.TimeAfterLastStart)) {
								WriteStartOfferToPrefsData(offer, prefsOffer, DateTime.Now);
							}
						}
							break;

						case AutomaticStartType.SpecificDate: {
							if (!prefsOffer.WasAvailableAtLastCheck) {
								// The string must match this exact format; otherwise ParseExact
								// throws.
								DateTime date = DateTime.ParseExact(setting.Date, "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
								if (DateTime.Now >= date) {
									// The configured date becomes StartDate, so the duration
									// counts from it: with Duration 3600, the offer starts with 30
									// minutes left when checked 30 minutes after the date, and
									// does not start two hours after it.
									if (!offer.UseDuration || (offer.UseDuration && DateTime.Now < date.AddSeconds(offer.Duration))) {
										WriteStartOfferToPrefsData(offer, prefsOffer, date);
									}
								}
							}
						}
							break;
					}
				}
			}
			
			_dataHolder.WriteData();
		}

		private List<Offer> GetAvailableOffers() {
			List<Offer> availableOffers = new List<Offer>();
			List<Offer> activeOffers = _database.data.Offers.Collection.Where(c => c.IsActive).ToList();

			if (activeOffers.Count == 0) {
				return availableOffers;
			}
			
			foreach (Offer offer in activeOffers) {
				if (IsOfferAvailable(offer)) {
					availableOffers.Add(offer);
				}
			}

			return availableOffers;
		}
		
		/// <summary>
		/// Season times MAX_LEVEL_IN_SEASON plus level gives one index, compared with RequiredLevel
		/// inclusively.
		/// </summary>
		private bool IsRequiredLevelOpened(Offer offer) {
			OpenedLevelWithSeasonData data = UserDataHolder.GetOpenedLevel();
			int requiredLevel = data.OpenedSeason * Constants.MAX_LEVEL_IN_SEASON + data.OpenedLevel;
			return requiredLevel >= offer.RequiredLevel;
		}
	}
}
