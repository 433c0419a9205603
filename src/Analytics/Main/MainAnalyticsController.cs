/*
 * Builds analytics events for the game loop, shop and transactions, social login, ads, updates,
 * lotteries and side modes, then passes each one to the inherited SendEvent. Almost every public
 * method follows the same path: ask MainAnalyticsEventFactory.Create for a blank
 * MainAnalyticsEvent, fill its id, name, category, label, screen and numeric or text slots from
 * the injected controllers, GameParams and UserDataHolder, then send it. Purchase events are
 * linked through TransactionContext objects. SendClickBuyEvent stores a context per ShopItemType,
 * and the success, cancel and reason-mapping code looks it up again later. Running counters for
 * inner transactions, outer transactions, bonus uses, viral actions and soft purchases are kept in
 * PlayerPrefs. Each counter's current value is copied into EventCount before it is increased. The
 * LoginCallReason property is shared state: callers set it before the auth events, which turn it
 * into a screen name.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using GoogleAnalyticsV4;
using Services;
using Windows;
using Windows.RegularOffers;
using UnityEngine;
using Analytics.CustomWorker;
using Analytics.GoogleAnalytics;
using CrossPromo;
using Payment;
using Rewards;
using Windows.Lives;
using Digger;
using Game.MovesPurchasing;
using Metaworld;
using Scenes;
using UnityEngine.Advertisements;
using Game;
using Bonuses;
using Social;
using Analytics.Audio;
using Local;
using Metaworld.Transition;
using Analytics.Images;
using Banners;
using Windows.BuyBonus;
using Game.Navigation;
using Analytics.Google;
using Windows.ClearField;
using Analytics.Metaworld;
using Analytics.Tutoring;
using DailyBonus;
using ApplicationUpdate;
using Scratch;
using Ads;
using Lives;
using Windows.InviteFriends;
using Crystals;

namespace Analytics.Main
{
	/// <summary>
	/// Besides the injected collaborators, LoginCallReason is the only state kept in the instance.
	/// The counters live in PlayerPrefs, so they survive restarts and are shared by every instance
	/// of this class.
	/// </summary>
	public class MainAnalyticsController : AnalyticsController, IMainAnalyticsController
	{
		private const string EVENT_ID_KEY = "event_id";
		private const string NORMAL_TRIES_KEY = "normal_tries";
		/// <summary>
		/// These keys name the PlayerPrefs entries behind the persistent counters. The Get methods
		/// return 0 for a missing key, so renaming a key restarts that counter from 0 on devices
		/// that already have data.
		/// </summary>
		private const string INNER_TRANSACTION_ID_KEY = "inner_transaction_id";
		private const string OUT_TRANSACTION_ID_KEY = "out_transaction_id";
		private const string BONUS_USES_ID_KEY = "bonuses_uses_id";
		private const string VIRAL_ID_KEY = "viral_id";
		private const string SOFT_PURCHASE_ID_KEY = "soft_purchase_id";

		/// <summary>
		/// All collaborators are readonly and assigned once in the constructor. Every Send method
		/// reads them at call time, so they must stay valid for the controller's lifetime.
		/// </summary>
		private readonly MainAnalyticsView _view;
		private readonly IPaymentController _paymentController;
		private readonly IShopController _shopController;
		private readonly SceneParamsHolder _sceneParamsHolder;
		private readonly IDailyBonusController _dailyBonusController;
		private readonly IMovesPurchasesController _movesPurchasesController;
		private readonly IBonusesController _bonusesController;
		private readonly MainAnalyticsEventFactory _mainAnalyticsEventFactory;
		private readonly ILivesController _livesController;
		/// <summary>
		/// AddContext and GetContext key this holder by ShopItemType. A context recorded at click
		/// time is found again by the success, cancel and reason-mapping code for the same item
		/// type.
		/// </summary>
		private readonly TransactionContextsController _transactionContextHolder;
		private readonly IScenesController _scenesController;

		public MainAnalyticsController (MainAnalyticsView view, IPaymentController paymentController, IShopController shopController,
			SceneParamsHolder sceneParamsHolder, IDailyBonusController dailyBonusController, IMovesPurchasesController movesPurchasesController,
			ILivesController livesController, IBonusesController bonusesController,
			MainAnalyticsEventFactory analyticsEventFactory, AnalyticsConfig analyticsConfig,
			TransactionContextsController transactionContextHolder, IScenesController scenesController)
			: base(analyticsConfig)
		{
			_view = view;
			_paymentController = paymentController;
			_shopController = shopController;
			_sceneParamsHolder = sceneParamsHolder;
			_dailyBonusController = dailyBonusController;
			_movesPurchasesController = movesPurchasesController;
			_livesController = livesController;
			_bonusesController = bonusesController;
			_mainAnalyticsEventFactory = analyticsEventFactory;
			_transactionContextHolder = transactionContextHolder;
			_scenesController = scenesController;
		}

		/// <summary>
		/// base.Initialize must run first. The worker list is assigned only afterwards, so it is
		/// not left holding whatever the base set up.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			// A fresh list is assigned, replacing any previous one. After this call the
			// CustomAnalyticsWorker is the only worker in it.
			_workers = new List<IAnalyticsWorker>();

			var customController = new CustomAnalyticsWorker(new CustomWorkerAnalyticsInitData());
			_workers.Add(customController);
		}

		/// <summary>
		/// The screen value of every auth event (10.19 to 10.25) is read from this property. Set it
		/// before opening the login flow, because an unset or unmapped value produces an empty
		/// screen and an Info log.
		/// </summary>
		public LoginCallReason LoginCallReason { get; set; }

		#region Region 1 - Game cycle

		/// <summary>
		/// In this event the id, name, category and screen are fixed literals. The other
		/// loading-stage events below follow the same four-field pattern with different ids and
		/// names.
		/// </summary>
		public void SendRunLevelEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "1.1";
			@event.EventName = "run";
			@event.EventCategory = "system";
			@event.Screen = "loading";

			SendEvent(@event);
		}

		public void SendSystemLanguageEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "1.2";
			@event.EventName = "system-language";
			@event.EventCategory = "system";
			@event.Screen = "loading";

			SendEvent(@event);
		}

		public void SendInitLevelEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "1.3";
			@event.EventName = "init-level";
			@event.EventCategory = "system";
			@event.Screen = "loading";

			SendEvent(@event);
		}

		public void SendInitUserEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "1.4";
			@event.EventName = "init-user";
			@event.EventCategory = "system";
			@event.Screen = "loading";

			SendEvent(@event);
		}

		public void SendAppStartEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "1.5";
			@event.EventName = "appstart";
			@event.EventCategory = "system";
			@event.Screen = "loading";

			SendEvent(@event);
		}

		#endregion

		#region Region 10 - Social Reactions

		public void SendAuthOpenFormEvent(SocialNetworkType socialType)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.19";
			@event.EventName = "auth-openform";
			@event.EventCategory = "system";
			@event.Screen = "social";
			// The label is the social network's name as returned by GetName.
			@event.EventLabel = socialType.GetName();
			// Screen ends up as the login-reason screen from GetScreenForAuthWindowEvents, because
			// this assignment comes after the fixed "social" value above.
			@event.Screen = GetScreenForAuthWindowEvents(LoginCallReason);

			SendEvent(@event);
		}

		public void SendAuthFailEvent(string text)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.20";
			@event.EventName = "auth-fail";
			@event.EventCategory = "system";
			// The failure text becomes the label as given. When it is null or empty, LogEvent
			// leaves the label out of its log line.
			@event.EventLabel = text;
			@event.Screen = GetScreenForAuthWindowEvents(LoginCallReason);

			SendEvent(@event);
		}

		public void SendGetFriendsInAppEvent(SocialNetworkType socialType)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.21";
			@event.EventName = "get-friends-in-app";
			@event.EventCategory = "system";
			@event.EventLabel = socialType.GetName();
			@event.Screen = GetScreenForAuthWindowEvents(LoginCallReason);

			SendEvent(@event);
		}

		public void SendGetAllFriendsEvent(SocialNetworkType socialType)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.22";
			@event.EventName = "get-all-friends";
			@event.EventCategory = "system";
			@event.EventLabel = socialType.GetName();
			@event.Screen = GetScreenForAuthWindowEvents(LoginCallReason);

			SendEvent(@event);
		}

		public void SendGetUserDataEvent(SocialNetworkType socialType)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.23";
			@event.EventName = "get-user-data";
			@event.EventCategory = "system";
			@event.EventLabel = socialType.GetName();
			@event.Screen = GetScreenForAuthWindowEvents(LoginCallReason);

			SendEvent(@event);
		}

		/// <summary>
		/// Maps each LoginCallReason to a fixed screen string. Values not listed fall to default,
		/// which writes an Info log and returns String.Empty, so the event still gets sent, only
		/// without a screen.
		/// </summary>
		private string GetScreenForAuthWindowEvents(LoginCallReason callReason)
		{
			switch (callReason)
			{
			case LoginCallReason.AppTask:
				return "app task";
			case Analytics.Main.LoginCallReason.JoinFriendsFromMap:
				return "join friends from map";
			case Analytics.Main.LoginCallReason.PlayWithFriends:
				return "play with friends";
			case Analytics.Main.LoginCallReason.StartGameButton:
				return "start game button";
			case Analytics.Main.LoginCallReason.WinGame:
                return "win game";
			case Analytics.Main.LoginCallReason.WinGameButton:
				return "win game button";
			default:
				Log.Info("No implementation for " + callReason, LogContext.Default);
				break;
			}
			return String.Empty;
		}

		#endregion

		#region Region 6 - Transaction

		/// <summary>
		/// The caller's context is changed here: it gets the item type and the current scene before
		/// being stored. Storing it first matters, because HandleTransactionReason below looks the
		/// context up by the same item type, and the later success or cancel events read it again.
		/// </summary>
		public void SendClickBuyEvent(ShopItemType shopItemType, TransactionContext context)
		{
			context.ShopItemType = shopItemType;
			context.Scene = _scenesController.CurrentScene;
			// If this call were moved after HandleTransactionReason, the lookup would not find
			// this click's context. The label, screen and Text2 would then stay unset.
			_transactionContextHolder.AddContext(context);

			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "6.4";
			@event.EventName = "click buy";
			@event.EventCategory = "transaction";
			// The default price is scaled by 100 and truncated toward zero by the int cast. For
			// example, a price of 2.5 becomes 250.
			@event.EventValue = (int)(100.0 * _shopController.GetDefaultPriceValueForItem(shopItemType));

			HandleTransactionReason(@event, shopItemType);

			@event.Text1 = _shopController.GetIdForItem(shopItemType);
			// Value3 holds the number of coins the item grants. Value5 holds the combined count
			// across the five bonus reward types listed, via a single call that takes the whole
			// list.
			@event.Value3 = _paymentController.GetRewardCountForShopItemType(shopItemType, RewardType.Coins);
			@event.Value5 = _paymentController.GetRewardsCountForShopItemType(shopItemType, new List<RewardType>() {
				RewardType.SingleBonus, 
				RewardType.LineBonus, 
				RewardType.MixerBonus,
				RewardType.CrossLinesBonus, 
				RewardType.RhombusBonus
			});
			// Value6 carries the coin price of whatever the purchase is meant to pay for, as
			// recorded in the context by the caller.
			@event.Value6 = context.ReasonItemPriceInCoins;

			SendEvent(@event);
		}

		/// <summary>
		/// Reports a completed store purchase for purchaseData.Type. It reuses the context stored
		/// at click time, if one exists, for the reason fields and Value6.
		/// </summary>
		public void SendSuccessfulTransactionEvent(PurchaseData purchaseData)
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "6.5";
			@event.EventName = "successful transaction";
			@event.EventCategory = "transaction";
			@event.EventValue = (int)(100.0 * _shopController.GetDefaultPriceValueForItem(purchaseData.Type));
			// EventCount gets the current outer-transaction counter; the counter is increased only
			// further down. The first successful purchase on a device therefore reports 0, the
			// next one 1, and so on.
			@event.EventCount = GetOutTransactionId();
			// CoinOperations is read straight from the reward table with RewardType.Coins as the
			// key, so the item's reward data is expected to have a coins entry.
			@event.CoinOperations = _paymentController.GetRewardsForShopItemType(purchaseData.Type)[RewardType.Coins];

			HandleTransactionReason(@event, purchaseData.Type);

			@event.Text1 = _shopController.GetIdForItem(purchaseData.Type);
			@event.ItemOperations = _paymentController.GetRewardsCountForShopItemType(purchaseData.Type, new List<RewardType>() {
				RewardType.SingleBonus,
				RewardType.LineBonus,
				RewardType.MixerBonus,
				RewardType.CrossLinesBonus, 
				RewardType.RhombusBonus
			});
			@event.Value3 = _paymentController.GetRewardCountForShopItemType(purchaseData.Type, RewardType.Coins);

			// The context may be missing, for example when no click was recorded for this item
			// type. In that case Value6 keeps whatever default the factory set.
			TransactionContext context = _transactionContextHolder.GetContext(purchaseData.Type);
			if (context != null)
			{
				@event.Value6 = context.ReasonItemPriceInCoins;
			}

			// String.Trim removes only leading and trailing characters that appear in the given
			// set. Letters and dots inside the id stay. For example, "XY.123.4" becomes "123.4". A
			// null TransactionID leaves Text3 unset.
			if (purchaseData.TransactionID != null)
				@event.Text3 = purchaseData.TransactionID.Trim("ABCDEFGHIKLMNOPQRSTVXYZ.".ToCharArray());

			// The counter is increased before SendEvent. The number is therefore used up even if
			// sending fails afterwards.
			IncreaseOutTransactionId();

			SendEvent(@event);
		}

		/// <summary>
		/// Unlike the success event, this one neither reads nor advances the outer-transaction
		/// counter. It only reports price, coins and the reason fields for the cancelled item.
		/// </summary>
		public void SendCanceledTransactionEvent(ShopItemType shopItemType)
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "6.6";
			@event.EventName = "canceled transaction";
			@event.EventCategory = "transaction";
			@event.EventValue = (int)(100.0 * _shopController.GetDefaultPriceValueForItem(shopItemType));

			HandleTransactionReason(@event, shopItemType);

			@event.Text1 = _shopController.GetIdForItem(shopItemType);
			@event.Value3 = _paymentController.GetRewardCountForShopItemType(shopItemType, RewardType.Coins);

			TransactionContext context = _transactionContextHolder.GetContext(shopItemType);
			if (context != null)
			{
				@event.Value6 = context.ReasonItemPriceInCoins;
			}

			SendEvent(@event);
		}

		/// <summary>
		/// Fills EventLabel, Screen and Text2 from the stored context's TransactionReason. When no
		/// context is stored for the item, it returns and leaves all three unset. Most reasons use
		/// the "bank" tag; Offer uses the offer's name and Paywall uses "paywall".
		/// </summary>
		private void HandleTransactionReason(MainAnalyticsEvent @event, ShopItemType shopItemType)
		{
			TransactionContext context = _transactionContextHolder.GetContext(shopItemType);
			if (context == null)
				return;

			switch (context.TransactionReason)
			{
				case TransactionReason.Coins:
					@event.EventLabel = "get coins";
					@event.Screen = "coin store";
					@event.Text2 = "bank";
					break;
				case TransactionReason.Bonus:
					@event.EventLabel = "get coins for item";
					// This cast requires a Bonus-reason context to be a BonusTransactionContext.
					// Any other type makes the cast yield null, and reading ForLastTarget then
					// throws.
					bool forLastTarget = (context as BonusTransactionContext).ForLastTarget;
					@event.Screen = forLastTarget ? "last target" : "level";
					@event.Text2 = "bank";
					break;
				case TransactionReason.Lives:
					@event.EventLabel = "get coins for attempts";
					@event.Screen = "attempt store";
					@event.Text2 = "bank";
					break;
				case TransactionReason.Moves:
					@event.EventLabel = "get coins for moves";
					@event.Screen = "level";
					@event.Text2 = "bank";
					break;
				case TransactionReason.Season:
					@event.EventLabel = "get coins for season unlock";
					@event.Screen = "coin store";
					@event.Text2 = "bank";
					break;
				case TransactionReason.Offer:
					@event.EventLabel = "get coins on special offer";
					// In the same way, an Offer-reason context must be an OfferTransactionContext,
					// or reading OfferShowPlace below throws.
					var offerContext = context as OfferTransactionContext;
					// Show places not listed here leave Screen unset. AppStart and Unpause both
					// map to "appstart".
					switch (offerContext.OfferShowPlace)
					{
						case PopupWindowShowPlace.AppStart:
						case PopupWindowShowPlace.Unpause:
							@event.Screen = "appstart";
							break;
						case PopupWindowShowPlace.AfterLevel:
							@event.Screen = "end game to map";
							break;
						case PopupWindowShowPlace.ButtonClick:
							@event.Screen = "click interface";
							break;
						case PopupWindowShowPlace.LevelClick:
							@event.Screen = "click checkpoint";
							break;
					}
					// The offer name is taken from the context's own ShopItemType, which
					// SendClickBuyEvent set, rather than from the parameter of this method.
					@event.Text2 = GetOfferName(context.ShopItemType); 
					break;
				case TransactionReason.Paywall:
					@event.EventLabel = "get season unlock";
					@event.Screen = "season unlock";
					@event.Text2 = "paywall";
					break;
				case TransactionReason.Owl:
					@event.EventLabel = "get coins for remove birds";
					@event.Screen = "level";
					@event.Text2 = "bank";
					break;
				case TransactionReason.Bomb:
					@event.EventLabel = "get coins for tile timer";
					@event.Screen = "level";
					@event.Text2 = "bank";
					break;
				// Cats and Sands share one label, because both stand for the captured-field
				// purchase.
				case TransactionReason.Cats:
				case TransactionReason.Sands:
					@event.EventLabel = "get coins for field captured";
					@event.Screen = "level";
					@event.Text2 = "bank";
					break;
				case TransactionReason.ScratchLottery:
					@event.EventLabel = "get coins for scratch lottery";
					@event.Screen = "scratch lottery";
					@event.Text2 = "bank";
					break;
				case TransactionReason.MetaworldSkipLevel:
					@event.EventLabel = "buy skip level";
					@event.Screen = "coin store";
					@event.Text2 = "bank";
					break;
				case TransactionReason.MetaworldV2Booster:
					@event.EventLabel = "get flame";
					@event.Screen = "coin store";
					@event.Text2 = "bank";
					break;
				// Reasons not listed only log. The label, screen and Text2 stay at their factory
				// defaults.
				default:
					Log.Info("No implementation for " + context.TransactionReason, LogContext.Default);
					break;
			}
		}

		/// <summary>
		/// Turns an offer ShopItemType into the text tag reported as Text2. Several numbered
		/// variants of one promotion share a tag. Anything unlisted logs and returns string.Empty.
		/// </summary>
		private string GetOfferName (ShopItemType shopItemType)
		{
			switch (shopItemType)
			{
			case ShopItemType.OfferAdventurePackage:
				return "OfferAdventurePackage";
			case ShopItemType.OfferNovice:
				return "OfferNovice" ;
			case ShopItemType.OfferFairytale1:
			case ShopItemType.OfferFairytale2:
			case ShopItemType.OfferFairytale3:
				return "fairytale pack";
			case ShopItemType.OfferVelvetSeason1:
			case ShopItemType.OfferVelvetSeason2:
				return "mellow season";
			case ShopItemType.OfferValentinesDay:
				return "valentines day";
			case ShopItemType.NewSeasonOffer:
				return "even season offer";
			case ShopItemType.EasterSpecialOffer1:
			case ShopItemType.EasterSpecialOffer2:
				return "easter";
			case ShopItemType.IndependenceDayOffer:
				return "4july";
			default:
				Log.Info("No implementation for " + shopItemType, LogContext.Default);
				break;
			}

			return string.Empty;
		}

		#endregion

		#region Region 10 - Social Reactions

		/// <summary>
		/// Reports a cross-promo or offerwall screen view. Value6 carries the banner count, which
		/// defaults to 0.
		/// </summary>
		public void SendCrossPromoScreenViewEvent(string crossPromoAppName, CrossPromoType crossPromoType, int bannersCount = 0)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.1";
			@event.EventName = "app cross promo";
			@event.EventCategory = "screen view";

			string platformSuffix = string.Empty;
			// WindowsEditor is grouped with Android, so editor runs report the "-Android" suffix.
			// Any platform not listed keeps an empty suffix.
			switch (Application.platform)
			{
			case RuntimePlatform.Android:
			case RuntimePlatform.WindowsEditor:
				platformSuffix = "-Android";
				break;
			case RuntimePlatform.IPhonePlayer:
				platformSuffix = "-iOS";
				break;
			}

			// For an AppCrossPromo type, the label is the app name plus the platform suffix, for
			// example "Name-iOS". For every other type, both label and screen are "offerwall" and
			// the app name is ignored.
			@event.EventLabel = crossPromoType == CrossPromoType.AppCrossPromo ? crossPromoAppName + platformSuffix : "offerwall";
			@event.Screen = crossPromoType == CrossPromoType.AppCrossPromo ? "app cross promo" : "offerwall";
			@event.Value6 = bannersCount;

			SendEvent(@event);
		}

		/// <summary>
		/// Used when there is no app name, as with an offerwall. It passes string.Empty, so only
		/// the non-app branch gives a meaningful label.
		/// </summary>
		public void SendCrossPromoScreenViewEvent(CrossPromoType crossPromoType, int bannersCount = 0)
		{
			SendCrossPromoScreenViewEvent(string.Empty, crossPromoType, bannersCount);
		}

        public void SendCrossPromoOpenAppEvent(string crossPromoAppName, CrossPromoType crossPromoType, int bannersCount = 0)
        {
            var @event = _mainAnalyticsEventFactory.Create(false);
            @event.EventId = "10.2";
            @event.EventName = "app cross promo";
            @event.EventCategory = "open app";

            string platformSuffix = string.Empty;
            switch (Application.platform)
            {
            case RuntimePlatform.Android:
            case RuntimePlatform.WindowsEditor:
                platformSuffix = "-Android";
                break;
            case RuntimePlatform.IPhonePlayer:
                platformSuffix = "-iOS";
                break;
            }

            // Unlike the screen-view event, the label here is always the app name plus the suffix,
            // whatever the promo type.
            @event.EventLabel = crossPromoAppName + platformSuffix;
            @event.Screen = crossPromoType == CrossPromoType.AppCrossPromo ? "app cross promo" : "offerwall";
            @event.Value6 = bannersCount;

            SendEvent(@event);
        }

		#endregion

		/// <summary>
		/// Value5 takes the season argument as given. Value6 packs the level targets into one
		/// number through GetLevelTarget.
		/// </summary>
		public void SendNewGameEvent(int season, List<LevelTarget> targets)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "2.3";
			@event.EventName = "new game";
			@event.EventCategory = "start game";
			@event.Screen = "level";
			@event.Value5 = season;
			@event.Value6 = GetLevelTarget(targets);

			// Requires the scene params holder to already hold GameParams for SceneId.Game. The
			// same holds for the replay, win, lose, exit and exit-screen events below.
			GameParams gameParams = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);
			@event.Text1 = gameParams.IsX2Mode ? "flame" : string.Empty;

			SendEvent(@event);
		}

		public void SendReplayGameEvent(List<LevelTarget> targets)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "2.4";
			@event.EventName = "replay game";
			@event.EventCategory = "start game";
			@event.Screen = "level";

			GameParams gameParams = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);
			// The season is reported plus one. For example, GameParams.Season 0 is sent as 1.
			@event.Value5 = gameParams.Season + 1;
			@event.Value6 = GetLevelTarget(targets);
			// Value2 is 1 if UserDataHolder already marks this season, level and level type as
			// passed, and 0 otherwise.
			@event.Value2 = (UserDataHolder.IsLevelPassed(gameParams.Season, gameParams.Level, gameParams.LevelType)) ? 1 : 0;
			@event.EventCount = UserDataHolder.GetLevelTryCount(gameParams.Season, gameParams.Level, gameParams.LevelType);
			@event.Text1 = gameParams.IsX2Mode ? "flame" : string.Empty;

			// The label tells where the replay started from. Unlisted call types log and leave the
			// label empty.
			switch (gameParams.CallType)
			{
				case LevelStartCallType.FromMap:
					@event.EventLabel = "replay from map";
					break;
				case LevelStartCallType.RestartAfterExit:
					@event.EventLabel = "replay after level exit";
					break;
				case LevelStartCallType.RestartAfterLose:
					@event.EventLabel = "replay after lose game";
					break;
				default:
					Log.Info("No implementation for " + gameParams.CallType, LogContext.Default);
					break;
			}

			SendEvent(@event);
		}

		/// <summary>
		/// The label reads "&lt;n&gt; stars" from the stored stars for the level; 3 stars gives "3
		/// stars". EventValue is the stored score and EventCount the stored try count. All three
		/// are read from UserDataHolder at send time, so the level result must already be saved.
		/// </summary>
		public void SendWinGameEvent(List<LevelTarget> targets)
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "2.5";
			@event.EventName = "win game";
			@event.EventCategory = "end game";
			@event.Screen = "level win";

			GameParams gameParams = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);
			@event.EventLabel = string.Format("{0} stars", UserDataHolder.GetStarsForLevel(gameParams.Season, gameParams.Level, gameParams.LevelType));
			@event.EventValue = UserDataHolder.GetScoreForLevel(gameParams.Season, gameParams.Level, gameParams.LevelType);
			@event.EventCount = UserDataHolder.GetLevelTryCount(gameParams.Season, gameParams.Level, gameParams.LevelType);
			@event.Value5 = gameParams.Season + 1;
			@event.Value6 = GetLevelTarget(targets);
			@event.Text1 = gameParams.IsX2Mode ? "flame" : string.Empty;

			SendEvent(@event);
		}

		public void SendLoseGameEvent(List<LevelTarget> targets)
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "2.6";
			@event.EventName = "lose game";
			@event.EventCategory = "end game";
			@event.Screen = "level lose";

			GameParams gameParams = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);
			@event.EventValue = UserDataHolder.GetScoreForLevel(gameParams.Season, gameParams.Level, gameParams.LevelType);
			@event.EventCount = UserDataHolder.GetLevelTryCount(gameParams.Season, gameParams.Level, gameParams.LevelType);
			@event.Value5 = gameParams.Season + 1;
			@event.Value6 = GetLevelTarget(targets);
			@event.Text1 = gameParams.IsX2Mode ? "flame" : string.Empty;

			SendEvent(@event);
		}

		/// <summary>
		/// Reports the same fields as the lose event, including the "level lose" screen; only the
		/// id and name differ.
		/// </summary>
		public void SendExitGameEvent(List<LevelTarget> targets)
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "2.8";
			@event.EventName = "exit game";
			@event.EventCategory = "end game";
			@event.Screen = "level lose";

			GameParams gameParams = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);
			@event.EventValue = UserDataHolder.GetScoreForLevel(gameParams.Season, gameParams.Level, gameParams.LevelType);
			@event.EventCount = UserDataHolder.GetLevelTryCount(gameParams.Season, gameParams.Level, gameParams.LevelType);
			@event.Value5 = gameParams.Season + 1;
			@event.Value6 = GetLevelTarget(targets);
			@event.Text1 = gameParams.IsX2Mode ? "flame" : string.Empty;

			SendEvent(@event);
		}

		/// <summary>
		/// Packs the target quantities into one decimal number, two digits per target, with the
		/// first target in the lowest digits. For example, quantities 5, 12 and 3 give 5 + 1200 +
		/// 30000 = 31205. A quantity above 99 spills into the next target's digits, and an empty
		/// list gives 0.
		/// </summary>
		private int GetLevelTarget(List<LevelTarget> targets)
		{
			int targetInt = 0;
			int multiplier = 1;
			for (int i = 0; i < targets.Count; i++)
			{
				targetInt += targets[i].Quantity * multiplier;
				// After n targets the multiplier is 100^n. It passes the int range once more than
				// five targets have been processed.
				multiplier *= 100;
			}

			return targetInt;
		}

		/// <summary>
		/// EventValue is the fixed literal 3 for every tile-timer purchase.
		/// </summary>
		public void SendTileTimerPurchase()
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "3.8";
			@event.EventName = "tile timer";
			@event.EventCategory = "purchase";
			@event.EventLabel = "bomb";
			@event.Screen = "level";
			@event.EventValue = 3;

			SendEvent(@event);
		}

		/// <summary>
		/// EventValue is fixed at 5. The inner-transaction counter is read into EventCount and then
		/// increased.
		/// </summary>
		public void SendGetExtraMovesEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "3.2";
			@event.EventName = "get extra moves";
			@event.EventCategory = "purchase";
			@event.EventLabel = "moves end";
			@event.Screen = "move store";
			@event.EventValue = 5;
			@event.EventCount = GetInnerTransactionId();
			// The coin cost grows by 100 with each earlier purchase. For example,
			// CurrentPurchasesCount 2 gives 400 + 200 = 600. The count is read before any change
			// the purchase itself makes elsewhere.
			@event.CoinOperations = 400 + 100 * _movesPurchasesController.CurrentPurchasesCount;
			IncreaseInnerTransactionId();

			SendEvent(@event);
		}

		public void SendLostTargetEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "3.6";
			@event.EventName = "lost target";
			@event.EventCategory = "purchase";
			@event.EventLabel = "bird";
			@event.Screen = "level";
			@event.EventCount = GetInnerTransactionId();
			// The price comes from the shared CLEAR_FIELD_PRICES table under ClearFieldType.Owls,
			// so it follows that table rather than a literal.
			@event.CoinOperations = Constants.CLEAR_FIELD_PRICES[ClearFieldType.Owls];
			IncreaseInnerTransactionId();

			SendEvent(@event);
		}

		/// <summary>
		/// The label depends on what opened the lives window. EventValue is the number of lives
		/// restored. The inner-transaction counter is reported and then increased.
		/// </summary>
		public void SendRestoreAttemptsEvent(LivesWindowCallReason callReason, int livesCountRestored)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "5.2";
			@event.EventName = "restore attempt";
			@event.EventCategory = "purchase";
			@event.Screen = "attempt store";

			switch (callReason)
			{
				case LivesWindowCallReason.LivesButtonClick:
					@event.EventLabel = "attempt store click";
					break;
				case LivesWindowCallReason.RestartGame:
					@event.EventLabel = "block replay game";
					break;
				case LivesWindowCallReason.StartGame:
					@event.EventLabel = "block start game";
					break;
				default:
					Log.Info("No implementation for " + callReason, LogContext.Default);
					break;
			}

			@event.EventValue = livesCountRestored;
			@event.EventCount = GetInnerTransactionId();
			IncreaseInnerTransactionId();
			@event.CoinOperations = 400;
			// Value2 is 1800 minus the lives timer. For example, a timer of 600 gives 1200.
			@event.Value2 = 1800 - _livesController.GetTimer();

			SendEvent(@event);
		}

		/// <summary>
		/// Uses its own bonus-uses counter, separate from the transaction counters. Every call
		/// reports the current value and then increases it by one.
		/// </summary>
		public void SendUseItemEvent(BonusType bonusType)
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "4.1";
			@event.EventName = "use item";
			@event.EventCategory = "spend resource";
			@event.Screen = "level";
			@event.EventLabel = GetBonusName(bonusType);
			@event.EventCount = GetBonusUsesId();
			IncreaseBonusUsesId();

			SendEvent(@event);
		}

		/// <summary>
		/// Value6 flags the last-target context: 1 for LastTarget, 0 for Default. Any other reason
		/// logs and leaves Value6 at its default.
		/// </summary>
		public void SendGetItemEvent(BonusType bonusType, BonusPackageType packageType, UseBonusCallReason callReason)
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "4.2";
			@event.EventName = "get item";
			@event.EventCategory = "purchase";
			@event.Screen = "item store";

			switch (callReason)
			{
				case UseBonusCallReason.Default:
					@event.Value6 = 0;
					break;
				case UseBonusCallReason.LastTarget:
					@event.Value6 = 1;
					break;
				default:
					Log.Info("No implementation for " + callReason, LogContext.Default);
					break;
			}

			@event.EventLabel = GetBonusName(bonusType);
			@event.EventCount = GetInnerTransactionId();
			IncreaseInnerTransactionId();
			// Price and item count come from the bonus package data for packageType. The package
			// has to be known to the bonuses controller.
			BonusPackageData packageData = _bonusesController.GetPackageData(packageType);
			@event.CoinOperations = packageData.Price;
			@event.ItemOperations = packageData.Count;

			SendEvent(@event);
		}

		/// <summary>
		/// Reports a special-offer window view. The screen is chosen from where the window was
		/// shown, and Text2 is an offer tag chosen from the item type.
		/// </summary>
		public void SendSpecialOfferEvent(ShopItemType shopType, PopupWindowShowPlace callReason)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "6.3";
			@event.EventName = "special offer";
			@event.EventCategory = "screen view";
			// As with the purchase events, EventValue is the price times 100, truncated.
			@event.EventValue = (int)(100.0 * _shopController.GetDefaultPriceValueForItem(shopType));
			@event.Text1 = _shopController.GetIdForItem(shopType);
			// Value3 looks up RewardType.Coins directly in the item's reward table. Value4 is
			// always 1.
			@event.Value3 = _paymentController.GetRewardsForShopItemType(shopType)[RewardType.Coins];
			@event.Value4 = 1;

			switch (callReason)
			{
				case PopupWindowShowPlace.AppStart:
				case PopupWindowShowPlace.Unpause:
					@event.Screen = "appstart";
					break;
				case PopupWindowShowPlace.AfterLevel:
					@event.Screen = "end game to map";
					break;
				case PopupWindowShowPlace.ButtonClick:
					@event.Screen = "click interface";
					break;
				case PopupWindowShowPlace.LevelClick:
					// LevelClick reports "click interface" here, while HandleTransactionReason
					// maps the same show place to "click checkpoint".
					@event.Screen = "click interface";
					break;
				default:
					Log.Info("No implementation for " + callReason, LogContext.Default);
					break;
			}

			// This switch runs after the show-place switch, so its assignments win. That is how
			// OfferAceInTheHole ends up with the "season unlock" screen whatever the show place
			// was.
			switch (shopType)
			{
				case ShopItemType.OfferAdventurePackage:
					@event.Text2 = "OfferAdventurePackage";
					break;
				case ShopItemType.OfferNovice:
					@event.Text2 = "OfferNovice";
					break;
				case ShopItemType.OfferFairytale1:
				case ShopItemType.OfferFairytale2:
				case ShopItemType.OfferFairytale3:
					@event.Text2 = "fairytale pack";
					break;
				case ShopItemType.OfferVelvetSeason1:
				case ShopItemType.OfferVelvetSeason2:
					@event.Text2 = "mellow season";
					break;
				case ShopItemType.OfferAceInTheHole:
					@event.Screen = "season unlock";
					@event.Text2 = "paywall";
					break;
				case ShopItemType.OfferValentinesDay:
					@event.Text2 = "valentines day";
					break;
				case ShopItemType.NewSeasonOffer:
					@event.Text2 = "even season offer";
					break;
				case ShopItemType.EasterSpecialOffer1:
				case ShopItemType.EasterSpecialOffer2:
					@event.Text2 = "easter";
					break;
				case ShopItemType.IndependenceDayOffer:
					@event.Text2 = "4july";
					break;
				default:
					Log.Info("No implementation for " + shopType, LogContext.Default);
					break;
			}

			SendEvent(@event);
		}

		/// <summary>
		/// Reports an extra item granted with an offer purchase. The screen is fixed to "appstart"
		/// and ItemOperations to 1.
		/// </summary>
		public void SendExtraTransactionEvent(BonusType bonusType, ShopItemType shopType)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "6.7";
			@event.EventName = "extra transaction";
			@event.EventCategory = "transaction";
			@event.EventLabel = GetBonusName(bonusType);
			// The outer-transaction counter is read but not increased here.
			@event.EventCount = GetOutTransactionId();
			@event.ItemOperations = 1;
			@event.Text1 = _shopController.GetIdForItem(shopType);
			@event.Screen = "appstart";

			switch (shopType)
			{
				case ShopItemType.OfferAdventurePackage:
					@event.Text2 = "OfferAdventurePackage";
					break;
				case ShopItemType.OfferNovice:
					@event.Text2 = "OfferNovice";
					break;
				case ShopItemType.OfferFairytale1:
				case ShopItemType.OfferFairytale2:
				case ShopItemType.OfferFairytale3:
					@event.Text2 = "fairytale pack";
					break;
				case ShopItemType.NewSeasonOffer:
					@event.Text2 = "even season offer";
					break;
				default:
					Log.Info("No implementation for " + shopType, LogContext.Default);
					break;
			}
			SendEvent(@event);
		}

		/// <summary>
		/// The coin cost is the fixed literal 700, reported in both CoinOperations and Value2.
		/// Value4 is the season argument as given.
		/// </summary>
		public void SendOpenEpisodeEvent(int season)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "7.7";
			@event.EventName = "open episode";
			@event.EventCategory = "purchase";
			@event.Screen = "season unlock";
			@event.EventCount = GetInnerTransactionId();
			IncreaseInnerTransactionId();
			@event.CoinOperations = 700;
			@event.Value2 = 700;
			@event.Value4 = season;

			SendEvent(@event);
		}

		/// <summary>
		/// Reads today's reward from the daily bonus controller. The reward type decides both the
		/// label and which slot holds the count: ItemOperations for bonus tiles, CoinOperations for
		/// coins, EventValue for moves, and none for a scratch ticket.
		/// </summary>
		public void SendDailyBonusGift()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.7";
			@event.EventName = "app daily bonus";
			@event.EventCategory = "app gift";
			@event.Screen = "daily bonus";

			DailyBonusRewardData reward = _dailyBonusController.GetRewardForCurrentDay();
			switch (reward.Type)
			{
				case RewardType.SingleBonus:
					@event.EventLabel = "one_tile";
					@event.ItemOperations = reward.Count;
					break;
				case RewardType.LineBonus:
					@event.EventLabel = "v_line";
					@event.ItemOperations = reward.Count;
					break;
				case RewardType.MixerBonus:
					@event.EventLabel = "shuffle";
					@event.ItemOperations = reward.Count;
					break;
				case RewardType.Coins:
					@event.EventLabel = "get coins";
					@event.CoinOperations = reward.Count;
					break;
				case RewardType.Moves:
					@event.EventLabel = "get moves";
					@event.EventValue = reward.Count;
					break;
				case RewardType.ScratchLotteryTicket:
					@event.EventLabel = "get scratch ticket";
					break;
				default:
					Log.Info("No implementation for " + reward.Type, LogContext.Default);
					break;
			}
			// The current day is reported plus one. For example, a GetCurrentDay value of 0 is
			// sent as 1.
			@event.Value4 = _dailyBonusController.GetCurrentDay() + 1;

			SendEvent(@event);
		}

		/// <summary>
		/// Fills the same score, try count, season, target and flame fields as the end-game events.
		/// The difference is the "level exit" screen and the screen-view category.
		/// </summary>
		public void SendExitLevelScreenEvent(List<LevelTarget> targets)
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "2.7";
			@event.EventName = "view exit level screen";
			@event.EventCategory = "screen view";
			@event.Screen = "level exit";

			GameParams gameParams = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);
			@event.EventValue = UserDataHolder.GetScoreForLevel(gameParams.Season, gameParams.Level, gameParams.LevelType);
			@event.EventCount = UserDataHolder.GetLevelTryCount(gameParams.Season, gameParams.Level, gameParams.LevelType);
			@event.Value5 = gameParams.Season + 1;
			@event.Value6 = GetLevelTarget(targets);
			@event.Text1 = gameParams.IsX2Mode ? "flame" : string.Empty;

			SendEvent(@event);
		}

		public void SendViewMoveStore()
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "3.1";
			@event.EventName = "view move store";
			@event.EventCategory = "screen view";
			@event.EventLabel = "moves end";
			@event.Screen = "move store";

			SendEvent(@event);
		}

		public void SendLostTargetScreenViewEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "3.5";
			@event.EventName = "lost target";
			@event.EventCategory = "screen view";
			@event.EventLabel = "bird";
			@event.Screen = "level";

			SendEvent(@event);
		}

		/// <summary>
		/// Shares the call-reason labels and the 1800-minus-timer Value2 with the restore events.
		/// It advances no counter.
		/// </summary>
		public void SendViewAttemptStoreEvent(LivesWindowCallReason callReason)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "5.1";
			@event.EventName = "view attempt store";
			@event.EventCategory = "screen view";
			@event.Screen = "attempt store";

			switch (callReason)
			{
				case LivesWindowCallReason.LivesButtonClick:
					@event.EventLabel = "attempt store click";
					break;
				case LivesWindowCallReason.RestartGame:
					@event.EventLabel = "block replay game";
					break;
				case LivesWindowCallReason.StartGame:
					@event.EventLabel = "block start game";
					break;
				default:
					Log.Info("No implementation for " + callReason, LogContext.Default);
					break;
			}
			@event.Value2 = 1800 - _livesController.GetTimer();

			SendEvent(@event);
		}

		/// <summary>
		/// Uses the viral counter: the current value goes into EventCount, then the counter is
		/// increased. Value3 is the number of notifications passed in.
		/// </summary>
		public void SendRestoreAttemptsNotificationEvent(LivesWindowCallReason callReason, int notificationsCount)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "5.3";
			@event.EventName = "restore attempt";
			@event.EventCategory = "notification";
			@event.Screen = "attempt store";

			switch (callReason)
			{
				case LivesWindowCallReason.LivesButtonClick:
					@event.EventLabel = "attempt store click";
					break;
				case LivesWindowCallReason.RestartGame:
					@event.EventLabel = "block replay game";
					break;
				case LivesWindowCallReason.StartGame:
					@event.EventLabel = "block start game";
					break;
				default:
					Log.Info("No implementation for " + callReason, LogContext.Default);
					break;
			}
			@event.EventCount = GetViralId();
			IncreaseViralId();
			@event.Value2 = 1800 - _livesController.GetTimer();
			@event.Value3 = notificationsCount;

			SendEvent(@event);
		}

		public void SendViewCoinStoreClickEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "6.1";
			@event.EventName = "view coin store";
			@event.EventCategory = "screen view";
			@event.EventLabel = "open store click";
			@event.Screen = "coin store";

			SendEvent(@event);
		}

		/// <summary>
		/// The context must not be null, because its reason and price are read directly. Unlike
		/// HandleTransactionReason, this method only sets the label and leaves the screen at "coin
		/// store".
		/// </summary>
		public void SendViewCoinStoreNeedEvent(TransactionContext context)
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "6.2";
			@event.EventName = "view coin store";
			@event.EventCategory = "screen view";
			@event.Screen = "coin store";

			switch (context.TransactionReason)
			{
				case TransactionReason.Bonus:
					@event.EventLabel = "need coins for items";
					break;
				case TransactionReason.Lives:
					@event.EventLabel = "need coins for attempts";
					break;
				case TransactionReason.Moves:
					@event.EventLabel = "need coins for moves";
					break;
				case TransactionReason.Season:
					@event.EventLabel = "need coins for season unlock";
					break;
				case TransactionReason.Owl:
					@event.EventLabel = "need coins for lost target";
					break;
				case TransactionReason.Bomb:
					@event.EventLabel = "need coins for tile timer";
					break;
				case TransactionReason.Cats:
				case TransactionReason.Sands:
					@event.EventLabel = "get coins for field captured";
					break;
				case TransactionReason.ScratchLottery:
					@event.EventLabel = "need coins for scratch lottery";
					break;
				default:
					Log.Info("No implementation for " + context.TransactionReason, LogContext.Default);
					break;
			}
			@event.Value6 = context.ReasonItemPriceInCoins;

			SendEvent(@event);
		}

		/// <summary>
		/// Each wall-post or invite event below consumes one viral counter value. All of them share
		/// that single sequence.
		/// </summary>
		public void SendBoastOfVictoryWallPostEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "7.1";
			@event.EventName = "boast of victory";
			@event.EventCategory = "wall post";
			@event.Screen = "level win";
			@event.EventCount = GetViralId();
			IncreaseViralId();

			SendEvent(@event);
		}

		public void SendLevelChampionScreenViewEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "7.2";
			@event.EventName = "level champion";
			@event.EventCategory = "screen view";
			@event.Screen = "level champion";

			SendEvent(@event);
		}

		public void SendLevelChampionWallPost()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "7.3";
			@event.EventName = "level champion";
			@event.EventCategory = "wall post";
			@event.Screen = "level champion";
			@event.EventCount = GetViralId();
			IncreaseViralId();

			SendEvent(@event);
		}

		public void SendOpenEpisodeScreenViewEvent(int season)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "7.6";
			@event.EventName = "open episode";
			@event.EventCategory = "screen view";
			@event.Screen = "season unlock";
			@event.Value2 = 700;
			@event.Value4 = season;

			SendEvent(@event);
		}

		/// <summary>
		/// The label is chosen from what opened the invite window. Unlisted reasons log and leave
		/// it empty.
		/// </summary>
		public void SendInviteScreenView(InviteFriendsCallReason callReason)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "8.1";
			@event.EventName = "invite";
			@event.EventCategory = "screen view";
			@event.Screen = "invite friends";

			switch (callReason)
			{
				case InviteFriendsCallReason.Click:
					@event.EventLabel = "popup screen";
					break;
				case InviteFriendsCallReason.Popup:
					@event.EventLabel = "add friend click";
					break;
				case InviteFriendsCallReason.LevelStartWindow:
					@event.EventLabel = "start game button S";
					break;
				case InviteFriendsCallReason.LevelWinWindow:
					@event.EventLabel = "win game button S";
					break;
				default:
					Log.Info("No implementation for " + callReason, LogContext.Default);
					break;
			}

			SendEvent(@event);
		}

		/// <summary>
		/// Uses the same call-reason labels as the screen view. It then consumes one viral counter
		/// value and reports the number of invites in Value3.
		/// </summary>
		public void SendInviteInvitation(InviteFriendsCallReason callReason, int invitesCount)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "8.2";
			@event.EventName = "invite";
			@event.EventCategory = "invitation";
			@event.Screen = "invite friends";

			switch (callReason)
			{
				case InviteFriendsCallReason.Click:
					@event.EventLabel = "popup screen";
					break;
				case InviteFriendsCallReason.Popup:
					@event.EventLabel = "add friend click";
					break;
				case InviteFriendsCallReason.LevelStartWindow:
					@event.EventLabel = "start game button S";
					break;
				case InviteFriendsCallReason.LevelWinWindow:
					@event.EventLabel = "win game button S";
					break;
				default:
					Log.Info("No implementation for " + callReason, LogContext.Default);
					break;
			}

			@event.EventCount = GetViralId();
			IncreaseViralId();
			@event.Value3 = invitesCount;

			SendEvent(@event);
		}

		/// <summary>
		/// Mirrors SendDailyBonusGift, but the counts go into different slots: Value5 for bonus
		/// tiles and Value3 for coins. CoinOperations and ItemOperations are left untouched.
		/// </summary>
		public void SendAppDailyBonusScreenViewEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.6";
			@event.EventName = "app daily bonus";
			@event.EventCategory = "screen view";
			@event.Screen = "daily bonus";

			DailyBonusRewardData reward = _dailyBonusController.GetRewardForCurrentDay();
			switch (reward.Type)
			{
				case RewardType.SingleBonus:
					@event.EventLabel = "one_tile";
					@event.Value5 = reward.Count;
					break;
				case RewardType.LineBonus:
					@event.EventLabel = "v_line";
					@event.Value5 = reward.Count;
					break;
				case RewardType.MixerBonus:
					@event.EventLabel = "shuffle";
					@event.Value5 = reward.Count;
					break;
				case RewardType.Coins:
					@event.EventLabel = "get coins";
					@event.Value3 = reward.Count;
					break;
				case RewardType.Moves:
					@event.EventLabel = "get moves";
					@event.EventValue = reward.Count;
					break;
				case RewardType.ScratchLotteryTicket:
					@event.EventLabel = "get scratch ticket";
					break;
				default:
					Log.Info("No implementation for " + reward.Type, LogContext.Default);
					break;
			}
			@event.Value4 = _dailyBonusController.GetCurrentDay() + 1;

			SendEvent(@event);
		}

		public void SendAppActivateSystemEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.8";
			@event.EventName = "app activate";
			@event.EventCategory = "system";
			@event.Screen = "system";

			SendEvent(@event);
		}

		public void SendAppDeactivateSystemEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.9";
			@event.EventName = "app deactivate";
			@event.EventCategory = "system";
			@event.Screen = "system";

			SendEvent(@event);
		}

		public void SendSettingNavigationEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.10";
			@event.EventName = "settings";
			@event.EventCategory = "navigation";
			@event.Screen = "settings";

			SendEvent(@event);
		}

		public void SendCloseAppNavigationEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.11";
			@event.EventName = "close app";
			@event.EventCategory = "navigation";
			@event.Screen = "settings";

			SendEvent(@event);
		}

		public void SendTileTimerScreenView()
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "3.7";
			@event.EventName = "tile timer";
			@event.EventCategory = "screen view";
			@event.EventLabel = "bomb";
			@event.Screen = "level";

			SendEvent(@event);
		}

		/// <summary>
		/// The screen is the only field that depends on state. It comes from LoginCallReason at the
		/// moment of the call.
		/// </summary>
		public void SendAuthWindowScreenViewEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.24";
			@event.EventName = "auth-window";
			@event.EventCategory = "screen view";
			@event.Screen = GetScreenForAuthWindowEvents(LoginCallReason);

			SendEvent(@event);
		}

		/// <summary>
		/// CoinOperations is the fixed literal 1000. The network name goes into Text1, not the
		/// label.
		/// </summary>
		public void SendGetUserDataAppGiftEvent(SocialNetworkType socialType)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.25";
			@event.EventName = "get-user-data";
			@event.EventCategory = "app gift";
			@event.EventLabel = "get coins";
			@event.CoinOperations = 1000;
			@event.Text1 = socialType.GetName();
			@event.Screen = GetScreenForAuthWindowEvents(LoginCallReason);

			SendEvent(@event);
		}

		/// <summary>
		/// The four paid-ad events below use the fixed literal 3 as EventCount instead of a
		/// counter.
		/// </summary>
		public void SendPaidAdInterfaceShowNewButtonEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.26";
			@event.EventName = "paid ad";
			@event.EventCategory = "interface";
			@event.EventLabel = "show new button";
			@event.Screen = "not level";
			@event.EventCount = 3;

			SendEvent(@event);
		}

		public void SendPaidAdInterfaceShowButtonEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.27";
			@event.EventName = "paid ad";
			@event.EventCategory = "interface";
			@event.EventLabel = "show button";
			@event.Screen = "not level";
			@event.EventCount = 3;

			SendEvent(@event);
		}

		public void SendPaidAdScreenViewEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.28";
			@event.EventName = "paid ad";
			@event.EventCategory = "screen view";
			@event.EventLabel = "click from map";
			@event.Screen = "paid ad screen";
			@event.EventCount = 3;

			SendEvent(@event);
		}

		public void SendPaidAdClickEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.29";
			@event.EventName = "paid ad";
			@event.EventCategory = "click";
			@event.EventLabel = "start video";
			@event.Screen = "unity ads";
			@event.EventCount = 3;

			SendEvent(@event);
		}

		public void SendPaidAdAppGiftEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.30";
			@event.EventName = "paid ad";
			@event.EventCategory = "app gift";
			@event.EventLabel = "get coins";
			@event.Screen = "unity ads";
			@event.EventCount = 3;
			@event.CoinOperations = 20;

			SendEvent(@event);
		}

		public void SendUpdateLabelScreenViewEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.31";
			@event.EventName = "update label";
			@event.EventCategory = "screen view";
			@event.Screen = "appstart";

			SendEvent(@event);
		}

		/// <summary>
		/// The screen is chosen by WriteScreenToApplicationUpdateEvents from the call reason.
		/// Unlisted reasons leave it empty.
		/// </summary>
		public void SendUpdateWindowScreenViewEvent(ApplicationUpdateCallReason callReason)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.32";
			@event.EventName = "update window";
			@event.EventCategory = "screen view";

			WriteScreenToApplicationUpdateEvents(callReason, @event);

			SendEvent(@event);
		}

		public void SendUpdateLableClick()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.33";
			@event.EventName = "update label";
			@event.EventCategory = "click";
			@event.Screen = "appstart";

			SendEvent(@event);
		}

		public void SendUpdateWindowClick(ApplicationUpdateCallReason callReason)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.34";
			@event.EventName = "update window";
			@event.EventCategory = "click";

			WriteScreenToApplicationUpdateEvents(callReason, @event);

			SendEvent(@event);
		}

		/// <summary>
		/// The label and the screen are both derived from the same update call reason, through two
		/// separate switches. Value6 carries lastVersion as given.
		/// </summary>
		public void SendUpdateCompletedSystem(ApplicationUpdateCallReason updateCallReason, int lastVersion)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.35";
			@event.EventName = "update completed";
			@event.EventCategory = "system";

			switch (updateCallReason)
			{
				case ApplicationUpdateCallReason.FromMapButton:
					@event.EventLabel = "levels ended";
					break;
				case ApplicationUpdateCallReason.FromMapWindow:
					@event.EventLabel = "update window";
					break;
				case ApplicationUpdateCallReason.FromMenuWindow:
					@event.EventLabel = "update label";
					break;
				default:
					Log.Info("No implementation for " + updateCallReason, LogContext.Default);
					break;
			}

			WriteScreenToApplicationUpdateEvents(updateCallReason, @event);
			@event.Value6 = lastVersion;

			SendEvent(@event);
		}

		public void SendUpdateLevelsEndedScreenViewEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.36";
			@event.EventName = "update levels ended";
			@event.EventCategory = "screen view";
			@event.Screen = "levels ended";

			SendEvent(@event);
		}

		public void SendUpdateLevelsEndedClickEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.37";
			@event.EventName = "update levels ended";
			@event.EventCategory = "click";
			@event.Screen = "levels ended";

			SendEvent(@event);
		}

		/// <summary>
		/// Maps each update call reason to a screen. Any reason not listed only logs, leaving
		/// Screen at its default.
		/// </summary>
		private void WriteScreenToApplicationUpdateEvents(ApplicationUpdateCallReason callReason, MainAnalyticsEvent @event)
		{
			switch (callReason)
			{
				case ApplicationUpdateCallReason.FromMapButton:
					@event.Screen = "levels ended";
					break;
				case ApplicationUpdateCallReason.FromMenuWindow:
					@event.Screen = "appstart";
					break;
				case ApplicationUpdateCallReason.FromMapWindow:
					@event.Screen = "exit to map";
					break;
				default:
					Log.Info("No implementation for " + callReason, LogContext.Default);
					break;
			}
		}

		/// <summary>
		/// The label is set by SetEventLableForClearFieldType, so an unmapped field type produces
		/// the event with no label.
		/// </summary>
		public void SendFieldCapturedScreenViewEvent(ClearFieldType clearFieldType)
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "3.3";
			@event.EventName = "field captured";
			@event.EventCategory = "screen view";
			@event.Screen = "level";

			SetEventLableForClearFieldType(@event, clearFieldType);

			SendEvent(@event);
		}

		public void SendFieldCapturedPurchasedEvent(ClearFieldType clearFieldType, int clearPrice)
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "3.4";
			@event.EventName = "field captured";
			@event.EventCategory = "purchase";
			@event.Screen = "level";

			SetEventLableForClearFieldType(@event, clearFieldType);
			// The price comes from the caller, unlike the owl event, which reads the constants
			// table.
			@event.CoinOperations = clearPrice;

			SendEvent(@event);
		}

		/// <summary>
		/// Cats maps to "snakes" and Dragon to "snake". Other field types, Owls among them, log and
		/// leave the label unset.
		/// </summary>
		private void SetEventLableForClearFieldType(MainAnalyticsEvent @event, ClearFieldType clearFieldType)
		{
			switch (clearFieldType)
			{
				case ClearFieldType.Sands:
					@event.EventLabel = "sands";
					break;
				case ClearFieldType.Cats:
					@event.EventLabel = "snakes";
					break;
				case ClearFieldType.Dragon:
					@event.EventLabel = "snake";
					break;
				default:
					Log.Info("No implementation for " + clearFieldType, LogContext.Default);
					break;
			}
		}

		/// <summary>
		/// Value6 carries the single-bonus count passed in. The label comes from the reason.
		/// </summary>
		public void SendLastTargetScreenViewEvent(LastTargetReason reason, int singleBonusCount)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "4.3";
			@event.EventName = "last target";
			@event.EventCategory = "screen view";
			@event.Screen = "level";
			switch (reason)
			{
				case LastTargetReason.Lose:
					@event.EventLabel = "lose game";
					break;
				case LastTargetReason.Show:
					@event.EventLabel = "show";
					break;
				case LastTargetReason.UseItem:
					@event.EventLabel = "use item";
					break;
				default:
					Log.Info("No implementation for " + reason, LogContext.Default);
					break;
			}
			@event.Value6 = singleBonusCount;

			SendEvent(@event);
		}

		public void SendPaidAdScreenViewVideoSkippedEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.38";
			@event.EventName = "paid ad";
			@event.EventCategory = "screen view";
			@event.EventLabel = "video skipped";
			@event.Screen = "paid ad";

			SendEvent(@event);
		}

		/// <summary>
		/// This overload has no season argument. Value4 is the season of the currently opened
		/// level, plus one, as reported by UserDataHolder.
		/// </summary>
		public void SendOpenEpisodeScreenViewEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "7.8";
			@event.EventName = "open episode";
			@event.EventCategory = "screen view";
			@event.EventLabel = "buy offer";
			@event.Value4 = UserDataHolder.GetOpenedLevel().OpenedSeason + 1;
			@event.Screen = "season unlock";

			SendEvent(@event); 
		}

		public void SendGetItemScreenViewEvent(BonusType bonusType)
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "4.4";
			@event.EventName = "get item";
			@event.EventCategory = "screen view";
			@event.EventLabel = GetBonusName(bonusType);
			@event.Screen = "level";

			SendEvent(@event);
		}

		/// <summary>
		/// Value6 is 1 when the player owns at least one of this bonus and 0 when the count is zero
		/// or less. The name string ends with a trailing space, exactly as written.
		/// </summary>
		public void SendUseItemClickEvent(BonusType bonusType)
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "4.5";
			@event.EventName = "use item ";
			@event.EventCategory = "click";
			@event.EventLabel = GetBonusName(bonusType);
			@event.Value6 = _bonusesController.GetBonusCount(bonusType) > 0 ? 1 : 0;
			@event.Screen = "level";

			SendEvent(@event);
		}

		public void SendInitGameServicesEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "1.6";
			@event.EventName = "init-game_services";
			@event.EventCategory = "system";
			@event.Screen = "loading";

			SendEvent(@event);
		}

		/// <summary>
		/// EventValue is 1 for a first login and 0 otherwise. Each login state has its own label,
		/// and unlisted states log.
		/// </summary>
		public void SendAutoLoginGameServicesEvent(bool isFirstLogin, GPG.GPGLoginState state)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.39";
			@event.EventName = "auto login game services";
			@event.EventCategory = "system";
			@event.EventValue = isFirstLogin ? 1 : 0;

			switch (state)
			{
			case GPG.GPGLoginState.Start:
				@event.EventLabel = "start";
				break;
			case GPG.GPGLoginState.Success:
				@event.EventLabel = "success";
				break;
			case GPG.GPGLoginState.Fail:
				@event.EventLabel = "fail";
				break;
			default:
				Log.Info("No implementation for " + state, LogContext.Default);
				break;
			}

			@event.Screen = "game services";

			SendEvent(@event);
		}

		public void SendClickLoginGameServicesEvent(bool isFirstLogin, GPG.GPGLoginState state)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.41";
			@event.EventName = "click login game services";
			@event.EventCategory = "system";
			@event.EventValue = isFirstLogin ? 1 : 0;

			switch (state)
			{
			// For the manual login path, the Start state is reported as "click" instead of
			// "start".
			case GPG.GPGLoginState.Start:
				@event.EventLabel = "click";
				break;
			case GPG.GPGLoginState.Success:
				@event.EventLabel = "success";
				break;
			case GPG.GPGLoginState.Fail:
				@event.EventLabel = "fail";
				break;
			default:
				Log.Info("No implementation for " + state, LogContext.Default);
				break;
			}

			@event.Screen = "game services";

			SendEvent(@event);
		}

		public void SendOpenWindowGameServicesEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.42";
			@event.EventName = "open window game services";
			@event.EventCategory = "screen view";
			@event.Screen = "game services";

			SendEvent(@event);
		}

		public void SendAchieveGameServicesEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.44";
			@event.EventName = "achieve game services";
			@event.EventCategory = "screen view";
			@event.Screen = "game services";

			SendEvent(@event);
		}

		public void SendAchievemenetsEvent(string achievementName)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.45";
			@event.EventName = "achievements";
			@event.EventCategory = "screen view";
			@event.Screen = "new achievement";
			@event.Text1 = achievementName;

			SendEvent(@event);
		}

		/// <summary>
		/// The screen comes from GetAdsScreen, so only the Coins and Moves contexts produce a
		/// screen name.
		/// </summary>
		public void SendUnityAdsStartVideoEvent(AdsContext callReason)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.46";
			@event.EventName = "unityads";
			@event.EventCategory = "system";
			@event.EventLabel = "start video";
			@event.Screen = GetAdsScreen(callReason);

			SendEvent(@event);
		}

		public void SendUnityAdsVideoFinishedEvent(AdsContext callReason, UnityEngine.Advertisements.ShowResult result)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.47";
			@event.EventName = "unityads";
			@event.EventCategory = "system";

			// A ShowResult not listed here leaves the label unset; no log is written.
			switch (result)
			{
				case UnityEngine.Advertisements.ShowResult.Finished:
				@event.EventLabel = "fully viewed";
				break;
				case UnityEngine.Advertisements.ShowResult.Skipped:
				@event.EventLabel = "video skipped";
				break;
				case UnityEngine.Advertisements.ShowResult.Failed:
				@event.EventLabel = "failed";
				break;
			}

			@event.Screen = GetAdsScreen(callReason);

			SendEvent(@event);
		}

		public void SendUnityAdsLoadingCompletedEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.48";
			@event.EventName = "unityads";
			@event.EventCategory = "system";
			@event.EventLabel = "loading completed";
			@event.Screen = "unityads";

			SendEvent(@event);
		}

		public void SendUnityAdsLoadingFailedEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.49";
			@event.EventName = "unityads";
			@event.EventCategory = "system";
			@event.EventLabel = "loading failed";
			@event.Screen = "unityads";

			SendEvent(@event);
		}

		public void SendUnityAdsLocalhostRedirectEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.50";
			@event.EventName = "unityads";
			@event.EventCategory = "system";
			@event.EventLabel = "localhost redirect";
			@event.Screen = "unityads";

			SendEvent(@event);
		}

		/// <summary>
		/// Every ticket purchase reports the same fixed values: 1 ticket and 500 coins.
		/// </summary>
		public void SendScratchLotteryPurchaseEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.55";
			@event.EventName = "scratch lottery";
			@event.EventCategory = "purchase";
			@event.EventLabel = "get scratch ticket";
			@event.EventValue = 1;
			@event.CoinOperations = 500;
			@event.Screen = "scratch lottery";

			SendEvent(@event);
		}

		public void SendScratchLotteryAppRewardEvent(RewardType rewardType, int count, int index)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.56";
			@event.EventName = "scratch lottery";
			@event.EventCategory = "app reward";

			// Reward types not listed leave both the label and the operation counts unset, without
			// a log.
			switch (rewardType)
			{
				case RewardType.Coins:
					@event.EventLabel = "get coins";
					@event.CoinOperations = count;
					break;
				case RewardType.SingleBonus:
					@event.EventLabel = "one_tile";
					@event.ItemOperations = count;
					break;
				case RewardType.LineBonus:
					@event.EventLabel = "v_line";
					@event.ItemOperations = count;
					break;
				case RewardType.MixerBonus:
					@event.EventLabel = "shuffle";
					@event.ItemOperations = count;
					break;
			}
			// The ticket index is reported plus one. For example, index 0 is sent as 1.
			@event.Value2 = index + 1;
			@event.Screen = "scratch lottery";

			SendEvent(@event);
		}

		public void SendScratchLotteryScreenViewEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.57";
			@event.EventName = "scratch lottery";
			@event.EventCategory = "screen view";
			@event.Screen = "scratch lottery";

			SendEvent(@event);
		}

		public void SendSeasonsMapScreenViewEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.58";
			@event.EventName = "seasons map";
			@event.EventCategory = "screen view";
			@event.Screen = "seasons map";

			SendEvent(@event);
		}

		public void SendSeasonsMapClickEvent(int index)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.59";
			@event.EventName = "seasons map";
			@event.EventCategory = "click";
			@event.Screen = "seasons map";
			// The clicked index is also reported plus one here.
			@event.EventValue = index + 1;

			SendEvent(@event);
		}

		/// <summary>
		/// The label is "step " followed by the step number, for example "step 2". Only this event
		/// sets LocationMode.
		/// </summary>
		public void SendTutorScreenView(int step, bool isShow)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.51";
			@event.EventName = "tutor";
			@event.EventCategory = "screen view";
			@event.EventLabel = "step " + step;
			@event.Text1 = isShow ? "show" : "close";
			@event.Screen = "special";
			@event.LocationMode = "special";

			SendEvent(@event);
		}

		public void SendSpecialLocationNavigation(bool isOpen)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.52";
			@event.EventName = "special location";
			@event.EventCategory = "navigation";
			@event.EventLabel = isOpen ? "open location click" : "close location click";
			@event.Screen = "not level";

			SendEvent(@event);
		}

		public void SendSpecialLocationAppRewardGetCoins()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.53";
			@event.EventName = "special location";
			@event.EventCategory = "app reward";
			@event.EventLabel = "get coins";
			@event.CoinOperations = 1000;
			@event.Screen = "special location";

			SendEvent(@event);
		}

		public void SendSpecialLocationAppRewardUnlim()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.54";
			@event.EventName = "special location";
			@event.EventCategory = "app reward";
			@event.EventLabel = "unlim";
			// Value2 is the fixed literal 48.
			@event.Value2 = 48;
			@event.Screen = "special location";

			SendEvent(@event);
		}

		/// <summary>
		/// Reports a crystal-priced pack purchase. CoinOperations holds any coins in the rewards,
		/// SoftCoinOperations the crystals spent, and ItemOperations the total count across the
		/// five bonus reward types.
		/// </summary>
		public void SendGetItemSoftPurchaseEvent(MetaworldShopType shopType, int crystals, Dictionary<RewardType, int> rewards)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "4.6";
			@event.EventName = "get item";
			@event.EventCategory = "soft purchase";

			switch (shopType)
			{
			case global::Metaworld.MetaworldShopType.Product1:
				@event.EventLabel = "pack1";
				break;
			case global::Metaworld.MetaworldShopType.Product2:
				@event.EventLabel = "pack2";
				break;
			case global::Metaworld.MetaworldShopType.Product3:
				@event.EventLabel = "pack3";
				break;
			case global::Metaworld.MetaworldShopType.Product4:
				@event.EventLabel = "pack4";
				break;
			}

			// Reports the current soft-purchase counter value, then increases it.
			@event.EventCount = GetSoftPurchaseId();
			IncreaseSoftPurchaseId();

			// A rewards dictionary without a Coins entry leaves CoinOperations at its default.
			if (rewards.ContainsKey(RewardType.Coins))
				@event.CoinOperations = rewards[RewardType.Coins];

			@event.SoftCoinOperations = crystals;

			List<RewardType> bonusTypes = new List<RewardType>
			{
				RewardType.CrossLinesBonus,
				RewardType.LineBonus,
				RewardType.MixerBonus,
				RewardType.RhombusBonus,
				RewardType.SingleBonus
			};

			// Missing bonus keys are skipped. For example, rewards of {Coins 100, LineBonus 2,
			// MixerBonus 1} give CoinOperations 100 and ItemOperations 3.
			int bonusCount = 0;
			foreach (var bonus in bonusTypes)
			{
				if (rewards.ContainsKey(bonus))
					bonusCount += rewards[bonus];
			}

			@event.ItemOperations = bonusCount;
			@event.Screen = "item store soft";

			SendEvent(@event);
		}

		public void SendGetCrystalsEvent(CrystalsSource source, int count, int level)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "7.9";
			@event.EventName = "get crystalls";
			@event.EventCategory = "get coins soft";
			// Only WinLevel gives "by win level". Every other source is labelled "by full meta".
			@event.EventLabel = source == CrystalsSource.WinLevel ? "by win level" : "by full meta";

            // The soft-purchase counter is read here without being increased.
            @event.EventCount = GetSoftPurchaseId();

			@event.SoftCoinOperations = count;
			@event.Value2 = level;
			@event.Screen = "level win";

			SendEvent(@event);
		}

		public void SendLeaderboardsScreenViewEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "7.10";
			@event.EventName = "leaderboard";
			@event.EventCategory = "screen view";

			SendEvent(@event);
		}

		/// <summary>
		/// Reports the result of checking a purchase with the server. The label groups the result
		/// codes, Value6 carries the raw code as an int, and the first returned error goes into
		/// Value2 and Text2.
		/// </summary>
		public void SendTransactionServerEvent(IPaymentCheckResult checkResult)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "6.8";
			@event.EventName = "transaction server";
			@event.EventCategory = "transaction";

			// Codes not listed here leave the label unset.
			switch (checkResult.GetCode())
			{
			case PaymentCheckResultCode.Success:
				@event.EventLabel = "valid";
				break;
			case PaymentCheckResultCode.Timeout:
			case PaymentCheckResultCode.HttpError:
            case PaymentCheckResultCode.ErrorsFromServer:
				@event.EventLabel = "undef";
				break;
			case PaymentCheckResultCode.ItemNotValid:
			case PaymentCheckResultCode.ConsumptionStateError:
			case PaymentCheckResultCode.PurchaseStateError:
				@event.EventLabel = "risk";
				break;
			}

			var shopItemType = checkResult.GetItem().GetShopType();
			@event.EventValue = (int) (_shopController.GetDefaultPriceValueForItem(shopItemType) * 100);

			Dictionary<RewardType, int> rewards = _shopController.GetRewardForPurchase(shopItemType);
			if (rewards.ContainsKey(RewardType.Coins))
				@event.Value3 = rewards[RewardType.Coins];

			// The enum is cast to int, so this number changes if the order of
			// PaymentCheckResultCode members changes.
			@event.Value6 = (int) checkResult.GetCode();
			@event.Text1 = _shopController.GetIdForItem(shopItemType);
			// Text3 first holds the response string. When the item has an order id, the assignment
			// below replaces it with the trimmed order id.
			@event.Text3 = checkResult.GetResponceString();

			List<CheckResultError> errors = checkResult.GetErrors();
			// Only the first error is reported. An empty list leaves Value2 and Text2 unset.
			if (errors.Count > 0)
			{
				@event.Value2 = errors[0].ErrorCode;
				@event.Text2 = errors[0].Reason + " " + errors[0].Message;
			}

			if (checkResult.GetItem().GetOrderId() != null)
				@event.Text3 = checkResult.GetItem().GetOrderId().Trim("ABCDEFGHIKLMNOPQRSTVXYZ.".ToCharArray());

			SendEvent(@event);
		}

		public void SendTransactionRestoreClickEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.60";
			@event.EventName = "transaction restore";
			@event.EventCategory = "click";
			@event.Screen = "not level";

			SendEvent(@event);
		}

		/// <summary>
		/// Reads purchaseData.CheckResult, its item and the item's order id directly. All of them
		/// must be non-null when this is called, and the same applies to the click event below.
		/// </summary>
		public void SendTransactionFailedScreenViewEvent(PurchaseData purchaseData)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.61";
			@event.EventName = "transaction failed";
			@event.EventCategory = "screen view";
			@event.Text3 = purchaseData.CheckResult.GetItem().GetOrderId().Trim("ABCDEFGHIKLMNOPQRSTVXYZ.".ToCharArray());
			@event.Screen = "not level";

			SendEvent(@event);
		}

		public void SendTransactionFailedClickEvent(PurchaseData purchaseData)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.62";
			@event.EventName = "transaction failed";
			@event.EventCategory = "click";
			@event.EventLabel = "send from transaction failed";
			@event.Text3 = purchaseData.CheckResult.GetItem().GetOrderId().Trim("ABCDEFGHIKLMNOPQRSTVXYZ.".ToCharArray());
			@event.Screen = "not level";

			SendEvent(@event);
		}

		public void SendGetExtraMovesAppGiftEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(true);
			@event.EventId = "3.10";
			@event.EventName = "get extra moves";
			@event.EventCategory = "app gift";
			@event.EventLabel = "paid ad";
			@event.EventValue = 3;
			@event.Screen = "level";

			SendEvent(@event);
		}

		public void SendDiggerStartMetaEvent()
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.63";
			@event.EventName = "digger";
			@event.EventCategory = "start meta";
			@event.Screen = "meta game";

			SendEvent(@event);
		}

		/// <summary>
		/// The column and row are reported plus one. For example, column 0 and row 4 are sent as 1
		/// and 5. Text2 is "tier" followed by the reward id, for example "tier2".
		/// </summary>
		public void SendDiggerEndMetaEvent(int score, int rewardId, int usedMoves, int column, int row)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.64";
			@event.EventName = "digger";
			@event.EventCategory = "end meta";
			@event.EventValue = score;
			@event.Value2 = usedMoves;
			@event.Value3 = column + 1;
			@event.Value4 = row + 1;
			@event.Text2 = "tier" + rewardId;
			@event.Screen = "meta game";

			SendEvent(@event);
		}

		public void SendDiggerUseBoosterEvent(global::Digger.BoosterModel.Type boosterType, int score, int usedMoves, int column, int row)
		{
			var @event = _mainAnalyticsEventFactory.Create(false);
			@event.EventId = "10.65";
			@event.EventName = "digger";
			@event.EventCategory = "use booster";

			// Perforator is reported as "jackhammer". Booster types not listed leave the label
			// unset, without a log.
			switch (boosterType)
			{
				case global::Digger.BoosterModel.Type.Bomb:
					@event.EventLabel = "bomb";
					break;
				case global::Digger.BoosterModel.Type.FirstAidKit:
					@event.EventLabel = "aid_kit";
					break;
				case global::Digger.BoosterModel.Type.Pepper:
					@event.EventLabel = "pepper";
					break;
				case global::Digger.BoosterModel.Type.Perforator:
					@event.EventLabel = "jackhammer";
					break;
			}

			@event.EventValue = score;
			@event.Value2 = usedMoves;
			@event.Value3 = column + 1;
			@event.Value4 = row + 1;
			@event.Screen = "meta game";

			SendEvent(@event);
		}

		/// <summary>
		/// Only the Coins and Moves contexts have a screen name. Any other context logs and returns
		/// string.Empty.
		/// </summary>
		private string GetAdsScreen(AdsContext context)
		{
			switch (context)
			{
				case AdsContext.Coins:
					return "coins";
				case AdsContext.Moves:
					return "moves";
			}
			Log.Info("No implementation for " + context, LogContext.Default);
			return string.Empty;
		}

		/// <summary>
		/// Gives the bonus name tag shared by the use, get and click item events. Unlisted bonus
		/// types log and return string.Empty.
		/// </summary>
		private string GetBonusName(BonusType bonusType)
		{
			switch (bonusType)
			{
				case BonusType.Line:
					return "v_line";
				case BonusType.Mixer:
					return "shuffle";
				case BonusType.Single:
					return "one_tile";
				case BonusType.CrossLines:
					return "storm";
				case BonusType.Rhombus:
					return "cannon";
			}
			Log.Info("No implementation for " + bonusType, LogContext.Default);
			return string.Empty;
		}

		#region Id handle

		protected override LogContext GetLogContext()
		{
			return LogContext.MainAnalytics;
		}

		/// <summary>
		/// Returns 0 until the first increase has stored the key. The same holds for the other
		/// counters below.
		/// </summary>
		public int GetInnerTransactionId()
		{
			if (PlayerPrefs.HasKey (INNER_TRANSACTION_ID_KEY))
			{
				return PlayerPrefs.GetInt (INNER_TRANSACTION_ID_KEY);
			}

			return 0;
		}

		/// <summary>
		/// Reads the stored value, adds one and writes it back. Each call therefore adds exactly
		/// one, starting from 0 when the key is missing.
		/// </summary>
		public void IncreaseInnerTransactionId()
		{
			int id = GetInnerTransactionId ();

			++id;

			PlayerPrefs.SetInt (INNER_TRANSACTION_ID_KEY, id);
		}

		public int GetBonusUsesId()
		{
			if (PlayerPrefs.HasKey (BONUS_USES_ID_KEY))
			{
				return PlayerPrefs.GetInt (BONUS_USES_ID_KEY);
			}

			return 0;
		}

		public void IncreaseBonusUsesId()
		{
			int id = GetBonusUsesId ();

			++id;

			PlayerPrefs.SetInt (BONUS_USES_ID_KEY, id);
		}

		public int GetOutTransactionId()
		{
			if (PlayerPrefs.HasKey (OUT_TRANSACTION_ID_KEY))
			{
				return PlayerPrefs.GetInt (OUT_TRANSACTION_ID_KEY);
			}

			return 0;
		}

		public void IncreaseOutTransactionId()
		{
			int id = GetOutTransactionId ();

			++id;

			PlayerPrefs.SetInt (OUT_TRANSACTION_ID_KEY, id);
		}

		public int GetViralId()
		{
			if (PlayerPrefs.HasKey (VIRAL_ID_KEY))
			{
				return PlayerPrefs.GetInt (VIRAL_ID_KEY);
			}

			return 0;
		}

		public void IncreaseViralId()
		{
			int id = GetViralId ();

			++id;

			PlayerPrefs.SetInt (VIRAL_ID_KEY, id);
		}

		public int GetSoftPurchaseId()
		{
			if (PlayerPrefs.HasKey (SOFT_PURCHASE_ID_KEY))
			{
				return PlayerPrefs.GetInt (SOFT_PURCHASE_ID_KEY);
			}

			return 0;
		}

		/// <summary>
		/// Same read, add one and write as the other Increase methods, written in a single
		/// statement.
		/// </summary>
		public void IncreaseSoftPurchaseId()
		{
			PlayerPrefs.SetInt(SOFT_PURCHASE_ID_KEY, GetSoftPurchaseId() + 1);
		}

		/// <summary>
		/// Builds the log line as "id. name, category". It appends ", label" only when the label is
		/// not null or empty, then a newline and the event's JSON. The result is written under this
		/// controller's log context.
		/// </summary>
		protected override void LogEvent<T> (T @event)
		{
			string logString = @event.EventId + ". " + @event.EventName + ", " + @event.EventCategory;
			if (!string.IsNullOrEmpty (@event.EventLabel))
			{
				logString += (", " + @event.EventLabel);
			}
			logString += ("\n" + @event.ToJsonString ());

			Log.Info (logString, GetLogContext ());
		}

		#endregion
	}
}
