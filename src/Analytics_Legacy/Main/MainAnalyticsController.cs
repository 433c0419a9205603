/*
 * Turns game, store, social, ad and meta-game actions into analytics events and hands each one to
 * the inherited SendEvent. Most public methods follow the same path: take a fresh
 * MainAnalyticsEvent from MainAnalyticsEventFactory (some pass true to Create), write a fixed id,
 * name, category and screen, add context read from the injected controllers, from
 * Model.Root.Player or from the Match3 scene parameters, then send it. Switches turn enum values
 * into label and screen strings; where a switch has a default branch, an unmapped value is logged
 * through Log.Info and the field is left empty or unset, but the event is still sent. The
 * LoginCallReason property is shared state that callers set before the auth and friends events,
 * and several methods take EventCount from player-model counter calls named GetAndIncrease….
 * Initialize appends a custom worker after base initialization, and LogEvent formats the text
 * logged for each event.
 */
using Analytics_Legacy.EventsData;
using Analytics_Legacy.Main.Events;
using Bonuses;
using CrossPromo;
using DailyBonus;
using Digger;
using Exceptions;
using GPG;
using Lives;
using Metaworld;
using Models;
using Models.Roots.Players.Payments;
using Payment;
using Rewards_Legacy;
using Scenes;
using Scenes_Legacy;
using Scenes.Match3.Bonuses;
using SocialNetworks;
using SocialNetworks.Facebook;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils.Extensions;
using Windows_Legacy;
using Windows_Legacy.BuyBonus;
using Windows_Legacy.ClearField;
using Windows_Legacy.InviteFriends;
using Windows_Legacy.Lives;
using Windows_Legacy.RegularOffers;
using Game_Legacy;
using Crystals;
using Payments;
using ApplicationUpdate;
using Ads = Ads_Legacy.Ads;
using AdsContext = Ads_Legacy.AdsContext;
using ShowResult = Ads_Legacy.ShowResult;

namespace Analytics_Legacy.Main
{
    /// <summary>
    /// Derives from AnalyticsController: the inherited SendEvent is where every event built here
    /// ends up, the inherited _workers collection receives the custom worker in Initialize, and
    /// GetLogContext and LogEvent are overridden at the bottom of the class.
    /// </summary>
    public class MainAnalyticsController : AnalyticsController, IMainAnalyticsController
    {
        /// <summary>
        /// Injected collaborators, all readonly, so they are fixed at construction and only read
        /// afterwards by the Send methods.
        /// </summary>
        private readonly IPaymentController _paymentController;
        /// <summary>
        /// Supplies each shop item's default price and store id; the transaction, offer and
        /// server-check events all read both through this controller.
        /// </summary>
        private readonly IShopController _shopController;
        /// <summary>
        /// Queried only by the two daily-bonus events, for today's reward and the current day
        /// index.
        /// </summary>
        private readonly IDailyBonusController _dailyBonusController;
        /// <summary>
        /// Supplies package price and count for SendGetItemEvent and the per-bonus count for
        /// SendUseItemClickEvent.
        /// </summary>
        private readonly IBonusesHolder _bonusesHolder;
        /// <summary>
        /// Produces the blank event each Send method fills; its Create takes an optional bool that
        /// some methods pass as true.
        /// </summary>
        private readonly MainAnalyticsEventFactory _mainAnalyticsEventFactory;
        /// <summary>
        /// Read for GetTimer by the three attempt-store events, which subtract that value from
        /// 1800.
        /// </summary>
        private readonly ILivesController _livesController;
        /// <summary>
        /// Receives the TransactionContext_Legacy that SendClickBuyEvent stamps with the current
        /// scene before the click-buy event is built.
        /// </summary>
        private readonly TransactionContextsManager _transactionContextHolder;

        /// <summary>
        /// Caller-set state read through GetScreenForAuthWindowEvents by the auth, friends and
        /// user-data events; it keeps whatever was last assigned, so callers must set it for the
        /// current login flow before sending those events, or the Screen field reports the previous
        /// flow.
        /// </summary>
        public LoginCallReason LoginCallReason { get; set; }

        /// <summary>
        /// Only stores the dependencies and performs no null checks; the custom worker is added to
        /// _workers later, when Initialize runs.
        /// </summary>
        public MainAnalyticsController(IPaymentController paymentController, IShopController shopController, IDailyBonusController dailyBonusController, ILivesController livesController, IBonusesHolder bonusesHolder, MainAnalyticsEventFactory analyticsEventFactory, TransactionContextsManager transactionContextHolder)
        {
            _paymentController = paymentController;
            _shopController = shopController;
            _dailyBonusController = dailyBonusController;
            _livesController = livesController;
            _bonusesHolder = bonusesHolder;
            _mainAnalyticsEventFactory = analyticsEventFactory;
            _transactionContextHolder = transactionContextHolder;
        }

        /// <summary>
        /// Extends base initialization by appending a CustomAnalyticsWorker built from default init
        /// data.
        /// </summary>
        public override void Initialize()
        {
            // Base initialization runs first, so the custom worker is appended only after the base
            // setup has completed.
            base.Initialize();

            CustomAnalyticsWorker customMainAnalyticsWorker =
                new CustomAnalyticsWorker(new CustomWorkerAnalyticsInitData());
            _workers.Add(customMainAnalyticsWorker);
        }

        /// <summary>
        /// First of the loading-screen system events; like the next four and
        /// SendInitGameServicesEvent, it carries only fixed identity fields and the "loading"
        /// screen, so its payload differs between calls only in what the factory fills in.
        /// </summary>
        public void SendRunLevelEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "1.1";
            @event.EventName = "run";
            @event.EventCategory = "system";
            @event.Screen = "loading";

            SendEvent(@event);
        }

        /// <summary>
        /// Carries only the fixed system fields; no language value is written by this method.
        /// </summary>
        public void SendSystemLanguageEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "1.2";
            @event.EventName = "system-language";
            @event.EventCategory = "system";
            @event.Screen = "loading";

            SendEvent(@event);
        }

        public void SendInitLevelEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "1.3";
            @event.EventName = "init-level";
            @event.EventCategory = "system";
            @event.Screen = "loading";

            SendEvent(@event);
        }

        public void SendInitUserEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "1.4";
            @event.EventName = "init-user";
            @event.EventCategory = "system";
            @event.Screen = "loading";

            SendEvent(@event);
        }

        public void SendAppStartEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "1.5";
            @event.EventName = "appstart";
            @event.EventCategory = "system";
            @event.Screen = "loading";

            SendEvent(@event);
        }

        /// <summary>
        /// Labels the event with the network's display name from GetName.
        /// </summary>
        public void SendAuthOpenFormEvent(SocialNetworkId socialNetworkId)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.19";
            @event.EventName = "auth-openform";
            @event.EventCategory = "system";
            @event.Screen = "social";
            @event.EventLabel = socialNetworkId.GetName();
            // This later assignment replaces the "social" value set above, so the screen sent
            // depends on LoginCallReason.
            @event.Screen = GetScreenForAuthWindowEvents(LoginCallReason);

            SendEvent(@event);
        }

        /// <summary>
        /// The failure text becomes the label unchanged; a null or empty text gives an event whose
        /// label LogEvent leaves out of its log line.
        /// </summary>
        public void SendAuthFailEvent(string text)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.20";
            @event.EventName = "auth-fail";
            @event.EventCategory = "system";
            @event.EventLabel = text;
            @event.Screen = GetScreenForAuthWindowEvents(LoginCallReason);

            SendEvent(@event);
        }

        /// <summary>
        /// The get-friends-in-app, get-all-friends and get-user-data events share one shape:
        /// network name as label and a screen chosen from LoginCallReason.
        /// </summary>
        public void SendGetFriendsInAppEvent(SocialNetworkId socialNetworkId)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.21";
            @event.EventName = "get-friends-in-app";
            @event.EventCategory = "system";
            @event.EventLabel = socialNetworkId.GetName();
            @event.Screen = GetScreenForAuthWindowEvents(LoginCallReason);

            SendEvent(@event);
        }

        public void SendGetAllFriendsEvent(SocialNetworkId socialNetworkId)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.22";
            @event.EventName = "get-all-friends";
            @event.EventCategory = "system";
            @event.EventLabel = socialNetworkId.GetName();
            @event.Screen = GetScreenForAuthWindowEvents(LoginCallReason);

            SendEvent(@event);
        }

        public void SendGetUserDataEvent(SocialNetworkId socialNetworkId)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.23";
            @event.EventName = "get-user-data";
            @event.EventCategory = "system";
            @event.EventLabel = socialNetworkId.GetName();
            @event.Screen = GetScreenForAuthWindowEvents(LoginCallReason);

            SendEvent(@event);
        }

        /// <summary>
        /// Maps the login reason to a screen string, e.g. WinGameButton gives "win game button";
        /// any other value is logged and yields an empty string, so the calling event is still sent
        /// with an empty screen.
        /// </summary>
        private string GetScreenForAuthWindowEvents(LoginCallReason callReason)
        {
            switch (callReason)
            {
                case LoginCallReason.AppTask:
                    return "app task";

                case LoginCallReason.JoinFriendsFromMap:
                    return "join friends from map";

                case LoginCallReason.PlayWithFriends:
                    return "play with friends";

                case LoginCallReason.StartGameButton:
                    return "start game button";

                case LoginCallReason.WinGame:
                    return "win game";

                case LoginCallReason.WinGameButton:
                    return "win game button";

                default:
                    Log.Info($"No implementation for {callReason}", LogContext.Default);
                    break;
            }

            return String.Empty;
        }

        /// <summary>
        /// Registers the purchase context and reports a buy click with price, store id, coin count,
        /// bonus count and coin price.
        /// </summary>
        public void SendClickBuyEvent(ShopItemType shopItemType, TransactionContext_Legacy contextLegacy)
        {
            // The caller's context object is modified in place before it is registered, so the
            // manager holds it with the current scene already set.
            contextLegacy.SceneId = ScenesManager_Legacy.CurrentSceneId;
            _transactionContextHolder.AddContext(contextLegacy);

            // Passes true to the factory, as the other transaction events built from a shop item
            // do.
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "6.4";
            @event.EventName = "click buy";
            @event.EventCategory = "transaction";
            // Price is scaled by 100 and the cast drops any fraction, e.g. a default price of
            // 2.495 becomes 249.5 and is sent as 249.
            @event.EventValue = (int)(_shopController.GetDefaultPriceValueForItem(shopItemType) * 100);
            HandleTransactionReason(@event, shopItemType);
            @event.Text1 = _shopController.GetIdForItem(shopItemType);
            // Value3 is the number of coins the item grants, as counted by the payment controller.
            @event.Value3 = _paymentController.GetRewardCountForShopItemType(shopItemType, RewardType.Coins);
            // Value5 is the combined count of the five bonus reward types the item grants, summed
            // by the payment controller over this list.
            @event.Value5 = _paymentController.GetRewardsCountForShopItemType(shopItemType,
                new List<RewardType>
                    {RewardType.SingleBonus, RewardType.LineBonus, RewardType.MixerBonus, RewardType.CrossLinesBonus,
                        RewardType.RhombusBonus
                    });

            // Value6 carries the coin price the caller stored in the context.
            @event.Value6 = contextLegacy.ItemPriceInCoins;

            SendEvent(@event);
        }

        /// <summary>
        /// Reports a completed purchase with its price, transaction counter, coin and item totals,
        /// store id and a trimmed transaction id.
        /// </summary>
        public void SendSuccessfulTransactionEvent(PurchaseData purchaseData)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "6.5";
            @event.EventName = "successful transaction";
            @event.EventCategory = "transaction";
            @event.EventValue = (int)(_shopController.GetDefaultPriceValueForItem(purchaseData.Type) *
                                      100);
            // EventCount comes from GetTransactionIdAndIncrease on the player's payments model;
            // SendExtraTransactionEvent later reports TransactionId - 1, which matches this number
            // only if that call advances the counter after reading it.
            @event.EventCount =
                Model.Root.Player.Payments.GetTransactionIdAndIncrease();
            // Indexes the returned rewards directly by Coins, so the item's rewards must contain a
            // Coins entry when this event is built.
            @event.CoinOperations =
                _paymentController.GetRewardsForShopItemType(purchaseData.Type)[RewardType.Coins];
            HandleTransactionReason(@event, purchaseData.Type);
            @event.Text1 = _shopController.GetIdForItem(purchaseData.Type);
            // ItemOperations is the combined count of the five bonus reward types, the same total
            // SendClickBuyEvent writes to Value5.
            @event.ItemOperations = _paymentController.GetRewardsCountForShopItemType(purchaseData.Type,
                new List<RewardType>
                    {RewardType.SingleBonus, RewardType.LineBonus, RewardType.MixerBonus, RewardType.CrossLinesBonus, RewardType.RhombusBonus
                    });
            @event.Value3 = _paymentController.GetRewardCountForShopItemType(purchaseData.Type, RewardType.Coins);

            // Without a transaction id Text3 is left as the factory set it.
            if (purchaseData.TransactionID != null)
            {
                // Trim strips listed characters only from both ends, never from the middle:
                // "GPA.1234-5678" loses the leading "GPA." and is sent as "1234-5678", while
                // "AB.CD" would shrink to an empty string.
                @event.Text3 = purchaseData.TransactionID.Trim("ABCDEFGHIKLMNOPQRSTVXYZ.".ToCharArray());
            }

            SendEvent(@event);
        }

        /// <summary>
        /// Carries price, store id and coin count only; unlike the success event it reads no
        /// transaction counter and no transaction id.
        /// </summary>
        public void SendCanceledTransactionEvent(ShopItemType shopItemType)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "6.6";
            @event.EventName = "canceled transaction";
            @event.EventCategory = "transaction";
            @event.EventValue = (int)(_shopController.GetDefaultPriceValueForItem(shopItemType) * 100);
            HandleTransactionReason(@event, shopItemType);
            @event.Text1 = _shopController.GetIdForItem(shopItemType);
            @event.Value3 = _paymentController.GetRewardCountForShopItemType(shopItemType, RewardType.Coins);

            SendEvent(@event);
        }

        private void HandleTransactionReason(MainAnalyticsEvent @event, ShopItemType shopItemType)
        {
        }

        private string GetOfferName(ShopItemType shopItemType)
        {
            switch (shopItemType)
            {
                case ShopItemType.OfferAdventurePackage:
                    return "OfferAdventurePackage";

                case ShopItemType.OfferNovice:
                    return "OfferNovice";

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
                    Log.Info($"No implementation for {shopItemType}", LogContext.Default);
                    break;
            }

            return String.Empty;
        }

        /// <summary>
        /// Builds the cross-promo view event; the label is the promoted app plus a platform suffix
        /// for CrossPromoItem and the fixed "offerwall" for any other type.
        /// </summary>
        public void SendCrossPromoScreenViewEvent(string crossPromoAppName, CrossPromoType crossPromoType,
            int bannersCount = 0)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.1";
            @event.EventName = "app cross promo";
            @event.EventCategory = "screen view";

            // Starts empty, so platforms other than those listed below add no suffix.
            string platformText = String.Empty;

            // The Windows editor is reported as Android, so editor runs produce the same labels as
            // Android devices.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                case RuntimePlatform.WindowsEditor:
                    platformText = "-Android";
                    break;

                case RuntimePlatform.IPhonePlayer:
                    platformText = "-iOS";
                    break;
            }

            // For example an app name "Puzzle" on an iPhone gives "Puzzle-iOS"; the screen below
            // follows the same type test.
            @event.EventLabel =
                crossPromoType == CrossPromoType.CrossPromoItem ? crossPromoAppName + platformText : "offerwall";
            @event.Screen = crossPromoType == CrossPromoType.CrossPromoItem ? "app cross promo" : "offerwall";
            // Banner count defaults to 0 when the caller omits it.
            @event.Value6 = bannersCount;

            SendEvent(@event);
        }

        /// <summary>
        /// Overload for callers without an app name: with CrossPromoItem the label becomes only the
        /// suffix, e.g. "-Android", and with any other type it is "offerwall".
        /// </summary>
        public void SendCrossPromoScreenViewEvent(CrossPromoType crossPromoType,
            int bannersCount = 0)
        {
            SendCrossPromoScreenViewEvent(String.Empty, crossPromoType, bannersCount);
        }

        /// <summary>
        /// Unlike the screen-view event, the label here is always the app name plus platform suffix
        /// whatever the promo type; only Screen depends on the type.
        /// </summary>
        public void SendCrossPromoOpenAppEvent(string crossPromoAppName, CrossPromoType crossPromoType,
            int bannersCount = 0)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.2";
            @event.EventName = "app cross promo";
            @event.EventCategory = "open app";

            string platformText = String.Empty;

            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                case RuntimePlatform.WindowsEditor:
                    platformText = "-Android";
                    break;

                case RuntimePlatform.IPhonePlayer:
                    platformText = "-iOS";
                    break;
            }

            @event.EventLabel = crossPromoAppName + platformText;
            @event.Screen = crossPromoType == CrossPromoType.CrossPromoItem ? "app cross promo" : "offerwall";
            @event.Value6 = bannersCount;

            SendEvent(@event);
        }

        /// <summary>
        /// The season is sent exactly as passed, whereas the replay, win, lose, exit and
        /// exit-screen events compute Value5 as gameParams.Season + 1.
        /// </summary>
        public void SendNewGameEvent(int season, List<Game_Legacy.Task> tasks)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "2.3";
            @event.EventName = "new game";
            @event.EventCategory = "start game";
            @event.Screen = "level";
            @event.Value5 = season;
            // Value6 packs the remaining counts of all level tasks into one number; see
            // GetLevelTarget.
            @event.Value6 = GetLevelTarget(tasks);
            // Reads the parameters stored for the Match3 scene, so they must already be set for
            // the level being reported.
            GameParams gameParams = SceneParamsHolder.GetParams<GameParams>(SceneId.Match3);
            // "flame" marks a level played in X2 mode; otherwise Text1 is an empty string.
            @event.Text1 = gameParams.IsX2Mode ? "flame" : String.Empty;

            SendEvent(@event);
        }

        /// <summary>
        /// Reports a restart with the one-based season, task target, X2 flag and a label chosen by
        /// how the level was started.
        /// </summary>
        public void SendReplayGameEvent(List<Game_Legacy.Task> tasks)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "2.4";
            @event.EventName = "replay game";
            @event.EventCategory = "start game";
            @event.Screen = "level";
            GameParams gameParams = SceneParamsHolder.GetParams<GameParams>(SceneId.Match3);
            // Season is stored from zero, so season 0 is reported as 1.
            @event.Value5 = gameParams.Season + 1;
            @event.Value6 = GetLevelTarget(tasks);
            @event.Text1 = gameParams.IsX2Mode ? "flame" : String.Empty;

            // Only three call types get a label; any other is logged and the event goes out with
            // the label the factory set.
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
                    Log.Info($"No implementation for {gameParams.CallType}", LogContext.Default);
                    break;
            }

            SendEvent(@event);
        }

        /// <summary>
        /// Reports a won level with one-based season, task target, X2 flag and, for main levels
        /// only, the star count.
        /// </summary>
        public void SendWinGameEvent(List<Game_Legacy.Task> tasks)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "2.5";
            @event.EventName = "win game";
            @event.EventCategory = "end game";
            @event.Screen = "level win";
            GameParams gameParams = SceneParamsHolder.GetParams<GameParams>(SceneId.Match3);

            // Only main-progress levels get a label; other level types leave it as the factory set
            // it.
            if (gameParams.LevelType == LevelType.Main)
            {
                // Reads the stars stored for this season and level at the time of the call, e.g. 3
                // gives the label "3 stars".
                @event.EventLabel =
                    $"{Model.Root.Player.Progress.MainProgress.GetStarsForLevel(gameParams.Season, gameParams.Level)} stars";
            }

            @event.Value5 = gameParams.Season + 1;
            @event.Value6 = GetLevelTarget(tasks);
            @event.Text1 = gameParams.IsX2Mode ? "flame" : String.Empty;

            SendEvent(@event);
        }

        /// <summary>
        /// Same fields as the win event except for the star label.
        /// </summary>
        public void SendLoseGameEvent(List<Game_Legacy.Task> tasks)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "2.6";
            @event.EventName = "lose game";
            @event.EventCategory = "end game";
            @event.Screen = "level lose";
            GameParams gameParams = SceneParamsHolder.GetParams<GameParams>(SceneId.Match3);
            @event.Value5 = gameParams.Season + 1;
            @event.Value6 = GetLevelTarget(tasks);
            @event.Text1 = gameParams.IsX2Mode ? "flame" : String.Empty;

            SendEvent(@event);
        }

        /// <summary>
        /// Shares the "level lose" screen with the lose event and differs from it only in id and
        /// name.
        /// </summary>
        public void SendExitGameEvent(List<Game_Legacy.Task> tasks)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "2.8";
            @event.EventName = "exit game";
            @event.EventCategory = "end game";
            @event.Screen = "level lose";
            GameParams gameParams = SceneParamsHolder.GetParams<GameParams>(SceneId.Match3);
            @event.Value5 = gameParams.Season + 1;
            @event.Value6 = GetLevelTarget(tasks);
            @event.Text1 = gameParams.IsX2Mode ? "flame" : String.Empty;

            SendEvent(@event);
        }

        /// <summary>
        /// Packs each task's RemainingCount into two decimal digits, first task lowest: counts 5,
        /// 12 and 3 give 5 + 1200 + 30000 = 31205, and an empty list gives 0.
        /// </summary>
        private int GetLevelTarget(List<Game_Legacy.Task> tasks)
        {
            int target = 0;
            int power = 1;

            for (int i = 0; i < tasks.Count; i++)
            {
                // Each count is meant to stay below 100; a count of 100 or more carries into the
                // next task's digits, e.g. counts 120 and 1 give 120 + 100 = 220.
                target += tasks[i].RemainingCount * power;
                // Power grows as 1, 100, 10000 and so on; with int arithmetic, a fifth task
                // already uses 100000000, so long task lists exceed the int range.
                power *= 100;
            }

            return target;
        }

        /// <summary>
        /// Reports the bomb tile-timer purchase with a fixed EventValue of 3.
        /// </summary>
        public void SendTileTimerPurchase()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "3.8";
            @event.EventName = "tile timer";
            @event.EventCategory = "purchase";
            @event.EventLabel = "bomb";
            @event.Screen = "level";
            @event.EventValue = 3;

            SendEvent(@event);
        }

        /// <summary>
        /// Reports buying extra moves with a fixed EventValue of 5.
        /// </summary>
        public void SendGetExtraMovesEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "3.2";
            @event.EventName = "get extra moves";
            @event.EventCategory = "purchase";
            @event.EventLabel = "moves end";
            @event.Screen = "move store";
            @event.EventValue = 5;
            // Shares the SoftPurchases extra-purchase counter with the lost-target,
            // restore-attempt, get-item and open-episode events, so they draw from one sequence.
            @event.EventCount = Model.Root.Player.SoftPurchases.GetAndIncreaseExtraPurchaseId();

            SendEvent(@event);
        }

        /// <summary>
        /// Reports the lost-target purchase; the coin amount is read from the shared clear-field
        /// price table.
        /// </summary>
        public void SendLostTargetEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "3.6";
            @event.EventName = "lost target";
            @event.EventCategory = "purchase";
            @event.EventLabel = "bird";
            @event.Screen = "level";
            @event.EventCount = Model.Root.Player.SoftPurchases.GetAndIncreaseExtraPurchaseId();
            // Reads the Owls entry of CLEAR_FIELD_PRICES, so the table must contain that key.
            @event.CoinOperations = Constants.CLEAR_FIELD_PRICES[ClearFieldType.Owls];

            SendEvent(@event);
        }

        /// <summary>
        /// Reports restored attempts with the opening reason, restored count, a fixed 500 coins and
        /// a value derived from the lives timer.
        /// </summary>
        public void SendRestoreAttemptsEvent(LivesWindowCallReason callReason, int livesCountRestored)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "5.2";
            @event.EventName = "restore attempt";
            @event.EventCategory = "purchase";
            @event.Screen = "attempt store";

            // The same reason-to-label mapping appears in the view-attempt-store and notification
            // events; an unmapped reason is logged and no label is set.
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
                    Log.Info($"No implementation for {callReason}", LogContext.Default);
                    break;
            }

            @event.EventValue = livesCountRestored;
            @event.EventCount = Model.Root.Player.SoftPurchases.GetAndIncreaseExtraPurchaseId();
            @event.CoinOperations = 500;
            // Value2 is 1800 minus the lives controller's current timer value, e.g. a timer of 600
            // gives 1200.
            @event.Value2 = 1800 - _livesController.GetTimer();

            SendEvent(@event);
        }

        /// <summary>
        /// Reports a bonus used in a level, labelled with GetBonusName.
        /// </summary>
        public void SendUseItemEvent(BonusId bonusId)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "4.1";
            @event.EventName = "use item";
            @event.EventCategory = "spend resource";
            @event.Screen = "level";
            @event.EventLabel = GetBonusName(bonusId);
            // Uses the bonus-usage counter on the player's resources, separate from the
            // soft-purchase counters.
            @event.EventCount = Model.Root.Player.Resources.Bonuses.GetAndIncreaseBonusUsageId();

            SendEvent(@event);
        }

        /// <summary>
        /// Reports a bonus package bought from the item store with price and count taken from the
        /// package data.
        /// </summary>
        public void SendGetItemEvent(BonusId bonusId, BonusPackageType packageType, UseBonusCallReason callReason)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "4.2";
            @event.EventName = "get item";
            @event.EventCategory = "purchase";
            @event.Screen = "item store";

            // Value6 flags the reason: 0 for Default and 1 for LastTarget; any other reason is
            // logged and Value6 stays as the factory set it.
            switch (callReason)
            {
                case UseBonusCallReason.Default:
                    @event.Value6 = 0;
                    break;

                case UseBonusCallReason.LastTarget:
                    @event.Value6 = 1;
                    break;

                default:
                    Log.Info($"No implementation for {callReason}", LogContext.Default);
                    break;
            }

            @event.EventLabel = GetBonusName(bonusId);
            @event.EventCount = Model.Root.Player.SoftPurchases.GetAndIncreaseExtraPurchaseId();

            // Package price becomes CoinOperations and package count becomes ItemOperations.
            BonusPackageData packageData = _bonusesHolder.GetPackageData(packageType);

            @event.CoinOperations = packageData.Price;
            @event.ItemOperations = packageData.Count;

            SendEvent(@event);
        }

        /// <summary>
        /// Reports a special-offer window with price, store id, coins, a screen from where it was
        /// shown and an offer name in Text2.
        /// </summary>
        public void SendSpecialOfferEvent(ShopItemType shopType, PopupWindowShowPlace callReason)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "6.3";
            @event.EventName = "special offer";
            @event.EventCategory = "screen view";
            @event.EventValue = (int)(_shopController.GetDefaultPriceValueForItem(shopType) * 100);
            @event.Text1 = _shopController.GetIdForItem(shopType);
            // Indexes the item's rewards directly by Coins, so the offer must grant coins for this
            // line to succeed.
            @event.Value3 = _paymentController.GetRewardsForShopItemType(shopType)[RewardType.Coins];

            // Value4 is the constant 1 for every offer shown.
            @event.Value4 = 1;

            // App start and unpause share the "appstart" screen; button and level clicks share
            // "click interface".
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
                    @event.Screen = "click interface";
                    break;

                default:
                    Log.Info($"No implementation for {callReason}", LogContext.Default);
                    break;
            }

            // This switch runs after the screen switch, which lets the ace-in-the-hole case below
            // override the screen chosen by callReason.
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

                // Replaces the screen with "season unlock" regardless of where the window was
                // shown.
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
                    Log.Info($"No implementation for {shopType}", LogContext.Default);
                    break;
            }

            SendEvent(@event);
        }

        /// <summary>
        /// Reports a bonus granted alongside an offer purchase, tied back to the purchase through
        /// the transaction counter.
        /// </summary>
        public void SendExtraTransactionEvent(BonusId bonusId, ShopItemType shopType)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "6.7";
            @event.EventName = "extra transaction";
            @event.EventCategory = "transaction";
            @event.EventLabel = GetBonusName(bonusId);
            // Uses one less than the stored transaction id, e.g. a TransactionId of 8 is reported
            // as 7; this reads the counter without advancing it.
            @event.EventCount = Model.Root.Player.Payments.TransactionId - 1;
            @event.ItemOperations = 1;
            @event.Text1 = _shopController.GetIdForItem(shopType);
            // The screen is fixed to "appstart" whatever the offer.
            @event.Screen = "appstart";

            // Only four offer groups get an offer name here; other shop types are logged and Text2
            // stays unset.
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
                    Log.Info($"No implementation for {shopType}", LogContext.Default);
                    break;
            }

            SendEvent(@event);
        }

        /// <summary>
        /// Reports buying a season unlock: CoinOperations and Value2 are both the fixed 700, and
        /// Value4 is the season exactly as passed.
        /// </summary>
        public void SendOpenEpisodeEvent(int season)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "7.7";
            @event.EventName = "open episode";
            @event.EventCategory = "purchase";
            @event.Screen = "season unlock";
            @event.EventCount = Model.Root.Player.SoftPurchases.GetAndIncreaseExtraPurchaseId();
            @event.CoinOperations = 700;
            @event.Value2 = 700;
            @event.Value4 = season;

            SendEvent(@event);
        }

        /// <summary>
        /// Reports the daily gift received, routing today's reward count to a field chosen by
        /// reward type.
        /// </summary>
        public void SendDailyBonusGift()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.7";
            @event.EventName = "app daily bonus";
            @event.EventCategory = "app gift";
            @event.Screen = "daily bonus";
            // Both daily-bonus events read the reward for the current day from the controller at
            // the moment they are sent.
            DailyBonusRewardData rewardForCurrentDay = _dailyBonusController.GetRewardForCurrentDay();

            // Bonus counts go to ItemOperations, coins to CoinOperations and moves to EventValue;
            // a scratch ticket gets a label but no count.
            switch (rewardForCurrentDay.Type)
            {
                case RewardType.SingleBonus:
                    @event.EventLabel = "one_tile";
                    @event.ItemOperations = rewardForCurrentDay.Count;
                    break;

                case RewardType.LineBonus:
                    @event.EventLabel = "v_line";
                    @event.ItemOperations = rewardForCurrentDay.Count;
                    break;

                case RewardType.MixerBonus:
                    @event.EventLabel = "shuffle";
                    @event.ItemOperations = rewardForCurrentDay.Count;
                    break;

                case RewardType.Coins:
                    @event.EventLabel = "get coins";
                    @event.CoinOperations = rewardForCurrentDay.Count;
                    break;

                case RewardType.Moves:
                    @event.EventLabel = "get moves";
                    @event.EventValue = rewardForCurrentDay.Count;
                    break;

                case RewardType.ScratchLotteryTicket:
                    @event.EventLabel = "get scratch ticket";
                    break;

                default:
                    Log.Info($"No implementation for {rewardForCurrentDay.Type}", LogContext.Default);
                    break;
            }

            // The controller's day index is zero-based, so day 0 is sent as 1.
            @event.Value4 = _dailyBonusController.GetCurrentDay() + 1;

            SendEvent(@event);
        }

        /// <summary>
        /// Carries the same season, target and X2 fields as the end-game events for the exit
        /// confirmation screen.
        /// </summary>
        public void SendExitLevelScreenEvent(List<Game_Legacy.Task> tasks)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "2.7";
            @event.EventName = "view exit level screen";
            @event.EventCategory = "screen view";
            @event.Screen = "level exit";
            GameParams gameParams = SceneParamsHolder.GetParams<GameParams>(SceneId.Match3);
            @event.Value5 = gameParams.Season + 1;
            @event.Value6 = GetLevelTarget(tasks);
            @event.Text1 = gameParams.IsX2Mode ? "flame" : String.Empty;

            SendEvent(@event);
        }

        /// <summary>
        /// Paired with SendGetExtraMovesEvent: same label and screen, but no counter and no value.
        /// </summary>
        public void SendViewMoveStore()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "3.1";
            @event.EventName = "view move store";
            @event.EventCategory = "screen view";
            @event.EventLabel = "moves end";
            @event.Screen = "move store";

            SendEvent(@event);
        }

        /// <summary>
        /// Paired with SendLostTargetEvent: same label and screen, sent when the offer is viewed
        /// rather than bought.
        /// </summary>
        public void SendLostTargetScreenViewEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "3.5";
            @event.EventName = "lost target";
            @event.EventCategory = "screen view";
            @event.EventLabel = "bird";
            @event.Screen = "level";

            SendEvent(@event);
        }

        /// <summary>
        /// Reports the attempt-store view with the opening reason and the lives-timer value; no
        /// counter is advanced.
        /// </summary>
        public void SendViewAttemptStoreEvent(LivesWindowCallReason callReason)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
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
                    Log.Info($"No implementation for {callReason}", LogContext.Default);
                    break;
            }

            // Same derivation as the restore event: 1800 minus the current timer value.
            @event.Value2 = 1800 - _livesController.GetTimer();

            SendEvent(@event);
        }

        /// <summary>
        /// Reports restore notifications sent, with the reason label, a viral-action counter, the
        /// timer value and the notification count.
        /// </summary>
        public void SendRestoreAttemptsNotificationEvent(LivesWindowCallReason callReason,
            int notificationsCount)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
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
                    Log.Info($"No implementation for {callReason}", LogContext.Default);
                    break;
            }

            // Shares the Social viral-action counter with the wall-post and invitation events.
            @event.EventCount = Model.Root.Player.Social.GetAndIncreaseViralActionId();
            @event.Value2 = 1800 - _livesController.GetTimer();
            @event.Value3 = notificationsCount;

            SendEvent(@event);
        }

        /// <summary>
        /// Reports the coin store opened directly from its button.
        /// </summary>
        public void SendViewCoinStoreClickEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "6.1";
            @event.EventName = "view coin store";
            @event.EventCategory = "screen view";
            @event.EventLabel = "open store click";
            @event.Screen = "coin store";

            SendEvent(@event);
        }

        /// <summary>
        /// Reports the coin store opened because a purchase lacked coins; the label is chosen by
        /// the context's transaction reason.
        /// </summary>
        public void SendViewCoinStoreNeedEvent(TransactionContext_Legacy contextLegacy)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "6.2";
            @event.EventName = "view coin store";
            @event.EventCategory = "screen view";
            @event.Screen = "coin store";

            switch (contextLegacy.TransactionReason)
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

                // Both field-capture reasons share one label.
                case TransactionReason.Cats:
                case TransactionReason.Sands:
                    @event.EventLabel = "get coins for field captured";
                    break;

                case TransactionReason.ScratchLottery:
                    @event.EventLabel = "need coins for scratch lottery";
                    break;

                default:
                    Log.Info($"No implementation for {contextLegacy.TransactionReason}", LogContext.Default);
                    break;
            }

            // Value6 carries the coin price that was missing, as stored in the context.
            @event.Value6 = contextLegacy.ItemPriceInCoins;

            SendEvent(@event);
        }

        /// <summary>
        /// Wall post after a win; takes the next viral-action number.
        /// </summary>
        public void SendBoastOfVictoryWallPostEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "7.1";
            @event.EventName = "boast of victory";
            @event.EventCategory = "wall post";
            @event.Screen = "level win";
            @event.EventCount = Model.Root.Player.Social.GetAndIncreaseViralActionId();

            SendEvent(@event);
        }

        /// <summary>
        /// View of the level-champion screen; it draws no counter, unlike the champion wall post
        /// below.
        /// </summary>
        public void SendLevelChampionScreenViewEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "7.2";
            @event.EventName = "level champion";
            @event.EventCategory = "screen view";
            @event.Screen = "level champion";

            SendEvent(@event);
        }

        public void SendLevelChampionWallPost()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "7.3";
            @event.EventName = "level champion";
            @event.EventCategory = "wall post";
            @event.Screen = "level champion";
            @event.EventCount = Model.Root.Player.Social.GetAndIncreaseViralActionId();

            SendEvent(@event);
        }

        /// <summary>
        /// Screen-view counterpart of SendOpenEpisodeEvent, carrying the same fixed 700 in Value2
        /// and the season as passed.
        /// </summary>
        public void SendOpenEpisodeScreenViewEvent(int season)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "7.6";
            @event.EventName = "open episode";
            @event.EventCategory = "screen view";
            @event.Screen = "season unlock";
            @event.Value2 = 700;
            @event.Value4 = season;

            SendEvent(@event);
        }

        /// <summary>
        /// Reports the invite screen with a label chosen from the call reason; unmapped reasons are
        /// logged and no label is set.
        /// </summary>
        public void SendInviteScreenView(InviteFriendsCallReason callReason)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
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
                    Log.Info($"No implementation for {callReason}", LogContext.Default);
                    break;
            }

            SendEvent(@event);
        }

        /// <summary>
        /// Same label mapping as the invite screen view, plus a viral-action number and the number
        /// of invites in Value3.
        /// </summary>
        public void SendInviteInvitation(InviteFriendsCallReason callReason, int invitesCount)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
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
                    Log.Info($"No implementation for {callReason}", LogContext.Default);
                    break;
            }

            @event.EventCount = Model.Root.Player.Social.GetAndIncreaseViralActionId();
            @event.Value3 = invitesCount;

            SendEvent(@event);
        }

        /// <summary>
        /// Today's reward count goes to Value5 for bonuses, Value3 for coins and EventValue for
        /// moves, whereas the gift event uses ItemOperations, CoinOperations and EventValue.
        /// </summary>
        public void SendAppDailyBonusScreenViewEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.6";
            @event.EventName = "app daily bonus";
            @event.EventCategory = "screen view";
            @event.Screen = "daily bonus";
            DailyBonusRewardData rewardForCurrentDay = _dailyBonusController.GetRewardForCurrentDay();

            switch (rewardForCurrentDay.Type)
            {
                case RewardType.SingleBonus:
                    @event.EventLabel = "one_tile";
                    @event.Value5 = rewardForCurrentDay.Count;
                    break;

                case RewardType.LineBonus:
                    @event.EventLabel = "v_line";
                    @event.Value5 = rewardForCurrentDay.Count;
                    break;

                case RewardType.MixerBonus:
                    @event.EventLabel = "shuffle";
                    @event.Value5 = rewardForCurrentDay.Count;
                    break;

                case RewardType.Coins:
                    @event.EventLabel = "get coins";
                    @event.Value3 = rewardForCurrentDay.Count;
                    break;

                case RewardType.Moves:
                    @event.EventLabel = "get moves";
                    @event.EventValue = rewardForCurrentDay.Count;
                    break;

                case RewardType.ScratchLotteryTicket:
                    @event.EventLabel = "get scratch ticket";
                    break;

                default:
                    Log.Info($"No implementation for {rewardForCurrentDay.Type}", LogContext.Default);
                    break;
            }

            // Zero-based day index sent one-based, as in the gift event.
            @event.Value4 = _dailyBonusController.GetCurrentDay() + 1;

            SendEvent(@event);
        }

        /// <summary>
        /// The activate and deactivate events carry only fixed fields on the "system" screen.
        /// </summary>
        public void SendAppActivateSystemEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.8";
            @event.EventName = "app activate";
            @event.EventCategory = "system";
            @event.Screen = "system";

            SendEvent(@event);
        }

        public void SendAppDeactivateSystemEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.9";
            @event.EventName = "app deactivate";
            @event.EventCategory = "system";
            @event.Screen = "system";

            SendEvent(@event);
        }

        /// <summary>
        /// Settings and close-app navigation both report the "settings" screen.
        /// </summary>
        public void SendSettingNavigationEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.10";
            @event.EventName = "settings";
            @event.EventCategory = "navigation";
            @event.Screen = "settings";

            SendEvent(@event);
        }

        public void SendCloseAppNavigationEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.11";
            @event.EventName = "close app";
            @event.EventCategory = "navigation";
            @event.Screen = "settings";

            SendEvent(@event);
        }

        /// <summary>
        /// Screen-view counterpart of SendTileTimerPurchase, with the same label and screen but no
        /// value.
        /// </summary>
        public void SendTileTimerScreenView()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "3.7";
            @event.EventName = "tile timer";
            @event.EventCategory = "screen view";
            @event.EventLabel = "bomb";
            @event.Screen = "level";

            SendEvent(@event);
        }

        /// <summary>
        /// The auth window's screen comes solely from LoginCallReason, which must be set before
        /// this call.
        /// </summary>
        public void SendAuthWindowScreenViewEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.24";
            @event.EventName = "auth-window";
            @event.EventCategory = "screen view";
            @event.Screen = GetScreenForAuthWindowEvents(LoginCallReason);

            SendEvent(@event);
        }

        /// <summary>
        /// Reports the coin gift for fetching user data: fixed 1000 coins, with the network name in
        /// Text1 rather than the label.
        /// </summary>
        public void SendGetUserDataAppGiftEvent(SocialNetworkId socialNetworkId)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.25";
            @event.EventName = "get-user-data";
            @event.EventCategory = "app gift";
            @event.EventLabel = "get coins";
            @event.CoinOperations = 1000;
            @event.Text1 = socialNetworkId.GetName();
            @event.Screen = GetScreenForAuthWindowEvents(LoginCallReason);

            SendEvent(@event);
        }

        /// <summary>
        /// The paid-ad interface, screen-view, click and gift events all set EventCount to the
        /// fixed 3.
        /// </summary>
        public void SendPaidAdInterfaceShowNewButtonEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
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
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.27";
            @event.EventName = "paid ad";
            @event.EventCategory = "interface";
            @event.EventLabel = "show button";
            @event.Screen = "not level";
            @event.EventCount = 3;

            SendEvent(@event);
        }

        /// <summary>
        /// The Coins context gives "click from map"; any other context gives "click for moves".
        /// </summary>
        public void SendPaidAdScreenViewEvent(AdsContext adsContext)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.28";
            @event.EventName = "paid ad";
            @event.EventCategory = "screen view";
            @event.EventLabel = adsContext == AdsContext.Coins ? "click from map" : "click for moves";
            @event.Screen = "paid ad screen";
            @event.EventCount = 3;

            SendEvent(@event);
        }

        public void SendPaidAdClickEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.29";
            @event.EventName = "paid ad";
            @event.EventCategory = "click";
            @event.EventLabel = "start video";
            @event.Screen = "unity ads";
            @event.EventCount = 3;

            SendEvent(@event);
        }

        /// <summary>
        /// Reports the ad reward with a fixed 20 coins.
        /// </summary>
        public void SendPaidAdAppGiftEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.30";
            @event.EventName = "paid ad";
            @event.EventCategory = "app gift";
            @event.EventLabel = "get coins";
            @event.Screen = "unity ads";
            @event.EventCount = 3;
            @event.CoinOperations = 20;

            SendEvent(@event);
        }

        /// <summary>
        /// The update-label view and click use the fixed "appstart" screen; the update-window
        /// events take their screen from the call reason.
        /// </summary>
        public void SendUpdateLabelScreenViewEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.31";
            @event.EventName = "update label";
            @event.EventCategory = "screen view";
            @event.Screen = "appstart";

            SendEvent(@event);
        }

        public void SendUpdateWindowScreenViewEvent(ApplicationUpdateCallReason callReason)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.32";
            @event.EventName = "update window";
            @event.EventCategory = "screen view";
            WriteScreenToApplicationUpdateEvents(callReason, @event);

            SendEvent(@event);
        }

        public void SendUpdateLableClick()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.33";
            @event.EventName = "update label";
            @event.EventCategory = "click";
            @event.Screen = "appstart";

            SendEvent(@event);
        }

        public void SendUpdateWindowClick(ApplicationUpdateCallReason callReason)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.34";
            @event.EventName = "update window";
            @event.EventCategory = "click";
            WriteScreenToApplicationUpdateEvents(callReason, @event);

            SendEvent(@event);
        }

        /// <summary>
        /// Reports a finished update: both label and screen come from the reason, and Value6
        /// carries the passed version number.
        /// </summary>
        public void SendUpdateCompletedSystem(ApplicationUpdateCallReason updateCallReason, int lastVersion)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.35";
            @event.EventName = "update completed";
            @event.EventCategory = "system";

            // FromMapButton gives label and screen "levels ended", FromMapWindow gives "update
            // window" and "exit to map", and FromMenuWindow gives "update label" and "appstart";
            // an unmapped reason is logged once by this switch and again by the helper.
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
                    Log.Info($"No implementation for {updateCallReason}", LogContext.Default);
                    break;
            }

            WriteScreenToApplicationUpdateEvents(updateCallReason, @event);
            @event.Value6 = lastVersion;

            SendEvent(@event);
        }

        public void SendUpdateLevelsEndedScreenViewEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.36";
            @event.EventName = "update levels ended";
            @event.EventCategory = "screen view";
            @event.Screen = "levels ended";

            SendEvent(@event);
        }

        public void SendUpdateLevelsEndedClickEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.37";
            @event.EventName = "update levels ended";
            @event.EventCategory = "click";
            @event.Screen = "levels ended";

            SendEvent(@event);
        }

        /// <summary>
        /// Sets Screen from the update call reason for the three update events; an unmapped reason
        /// is logged and Screen stays as the factory set it.
        /// </summary>
        private void WriteScreenToApplicationUpdateEvents(ApplicationUpdateCallReason callReason,
            MainAnalyticsEvent @event)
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
                    Log.Info($"No implementation for {callReason}", LogContext.Default);
                    break;
            }
        }

        /// <summary>
        /// View of the captured-field offer; the label comes from the clear-field type.
        /// </summary>
        public void SendFieldCapturedScreenViewEvent(ClearFieldType clearFieldType)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "3.3";
            @event.EventName = "field captured";
            @event.EventCategory = "screen view";
            @event.Screen = "level";
            SetEventLableForClearFieldType(@event, clearFieldType);

            SendEvent(@event);
        }

        /// <summary>
        /// Purchase of clearing a captured field; the coin amount is the price passed by the
        /// caller, not one looked up here.
        /// </summary>
        public void SendFieldCapturedPurchasedEvent(ClearFieldType clearFieldType, int clearPrice)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "3.4";
            @event.EventName = "field captured";
            @event.EventCategory = "purchase";
            @event.Screen = "level";
            SetEventLableForClearFieldType(@event, clearFieldType);
            @event.CoinOperations = clearPrice;

            SendEvent(@event);
        }

        /// <summary>
        /// Maps clear-field types to labels: Sands to "sands", Cats to "snakes", Dragon to "snake"
        /// and Liana to "liana"; other types are logged and leave the label unset.
        /// </summary>
        private void SetEventLableForClearFieldType(MainAnalyticsEvent @event,
            ClearFieldType clearFieldType)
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

                case ClearFieldType.Liana:
                    @event.EventLabel = "liana";
                    break;

                default:
                    Log.Info($"No implementation for {clearFieldType}", LogContext.Default);
                    break;
            }
        }

        /// <summary>
        /// Reports the last-target window with a reason label and the caller's single-bonus count
        /// in Value6.
        /// </summary>
        public void SendLastTargetScreenViewEvent(LastTargetReason reason, int singleBonusCount)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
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
                    Log.Info($"No implementation for {reason}", LogContext.Default);
                    break;
            }

            @event.Value6 = singleBonusCount;

            SendEvent(@event);
        }

        /// <summary>
        /// Reports a skipped ad on the "paid ad" screen without the fixed EventCount the other
        /// paid-ad events carry.
        /// </summary>
        public void SendPaidAdScreenViewVideoSkippedEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.38";
            @event.EventName = "paid ad";
            @event.EventCategory = "screen view";
            @event.EventLabel = "video skipped";
            @event.Screen = "paid ad";

            SendEvent(@event);
        }

        /// <summary>
        /// Reports the season-unlock offer view; Value4 is the current progress season plus 2, e.g.
        /// SeasonNumber 3 is sent as 5.
        /// </summary>
        public void SendOpenEpisodeScreenViewEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "7.8";
            @event.EventName = "open episode";
            @event.EventCategory = "screen view";
            @event.EventLabel = "buy offer";
            @event.Value4 = Model.Root.Player.Progress.MainProgress.GetProgressPoint().SeasonNumber + 2;
            @event.Screen = "season unlock";

            SendEvent(@event);
        }

        /// <summary>
        /// View of the in-level get-item offer, labelled with the bonus name.
        /// </summary>
        public void SendGetItemScreenViewEvent(BonusId bonusId)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "4.4";
            @event.EventName = "get item";
            @event.EventCategory = "screen view";
            @event.EventLabel = GetBonusName(bonusId);
            @event.Screen = "level";

            SendEvent(@event);
        }

        /// <summary>
        /// Reports a click on a bonus in a level.
        /// </summary>
        public void SendUseItemClickEvent(BonusId bonusId)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
            @event.EventId = "4.5";
            @event.EventName = "use item ";
            @event.EventCategory = "click";
            @event.EventLabel = GetBonusName(bonusId);
            // Value6 is 1 when the player holds at least one of this bonus and 0 when the count is
            // zero or below.
            @event.Value6 = _bonusesHolder.GetBonusCount(bonusId) > 0 ? 1 : 0;
            @event.Screen = "level";

            SendEvent(@event);
        }

        public void SendInitGameServicesEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "1.6";
            @event.EventName = "init-game_services";
            @event.EventCategory = "system";
            @event.Screen = "loading";

            SendEvent(@event);
        }

        /// <summary>
        /// EventValue is 1 on the first login and 0 otherwise; the Start state is labelled "start"
        /// here but "click" in the click-login event.
        /// </summary>
        public void SendAutoLoginGameServicesEvent(bool isFirstLogin, GPGLoginState state)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.39";
            @event.EventName = "auto login game services";
            @event.EventCategory = "system";
            @event.EventValue = isFirstLogin ? 1 : 0;

            switch (state)
            {
                case GPGLoginState.Start:
                    @event.EventLabel = "start";
                    break;

                case GPGLoginState.Success:
                    @event.EventLabel = "success";
                    break;

                case GPGLoginState.Fail:
                    @event.EventLabel = "fail";
                    break;

                default:
                    Log.Info($"No implementation for {state}", LogContext.Default);
                    break;
            }

            @event.Screen = "game services";

            SendEvent(@event);
        }

        /// <summary>
        /// Same fields as the auto-login event; only the id, the name and the Start label differ.
        /// </summary>
        public void SendClickLoginGameServicesEvent(bool isFirstLogin, GPGLoginState state)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.41";
            @event.EventName = "click login game services";
            @event.EventCategory = "system";
            @event.EventValue = isFirstLogin ? 1 : 0;

            switch (state)
            {
                case GPGLoginState.Start:
                    @event.EventLabel = "click";
                    break;

                case GPGLoginState.Success:
                    @event.EventLabel = "success";
                    break;

                case GPGLoginState.Fail:
                    @event.EventLabel = "fail";
                    break;

                default:
                    Log.Info($"No implementation for {state}", LogContext.Default);
                    break;
            }

            @event.Screen = "game services";

            SendEvent(@event);
        }

        public void SendOpenWindowGameServicesEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.42";
            @event.EventName = "open window game services";
            @event.EventCategory = "screen view";
            @event.Screen = "game services";

            SendEvent(@event);
        }

        public void SendAchieveGameServicesEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.44";
            @event.EventName = "achieve game services";
            @event.EventCategory = "screen view";
            @event.Screen = "game services";

            SendEvent(@event);
        }

        /// <summary>
        /// The achievement name is passed through to Text1 unchanged.
        /// </summary>
        public void SendAchievemenetsEvent(string achievementName)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.45";
            @event.EventName = "achievements";
            @event.EventCategory = "screen view";
            @event.Screen = "new achievement";
            @event.Text1 = achievementName;

            SendEvent(@event);
        }

        /// <summary>
        /// The screen comes from GetAdsScreen, so an unmapped context sends an empty screen.
        /// </summary>
        public void SendUnityAdsStartVideoEvent(AdsContext callReason)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.46";
            @event.EventName = "unityads";
            @event.EventCategory = "system";
            @event.EventLabel = "start video";
            @event.Screen = GetAdsScreen(callReason);

            SendEvent(@event);
        }

        public void SendUnityAdsVideoFinishedEvent(AdsContext callReason, ShowResult result)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.47";
            @event.EventName = "unityads";
            @event.EventCategory = "system";

            // No default branch: a result other than the three listed leaves the label unset and
            // is not logged.
            switch (result)
            {
                case ShowResult.Finished:
                    @event.EventLabel = "fully viewed";
                    break;

                case ShowResult.Skipped:
                    @event.EventLabel = "video skipped";
                    break;

                case ShowResult.Failed:
                    @event.EventLabel = "failed";
                    break;
            }

            @event.Screen = GetAdsScreen(callReason);

            SendEvent(@event);
        }

        /// <summary>
        /// The loading-completed, loading-failed and localhost-redirect events carry only fixed
        /// fields on the "unityads" screen.
        /// </summary>
        public void SendUnityAdsLoadingCompletedEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.48";
            @event.EventName = "unityads";
            @event.EventCategory = "system";
            @event.EventLabel = "loading completed";
            @event.Screen = "unityads";

            SendEvent(@event);
        }

        public void SendUnityAdsLoadingFailedEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.49";
            @event.EventName = "unityads";
            @event.EventCategory = "system";
            @event.EventLabel = "loading failed";
            @event.Screen = "unityads";

            SendEvent(@event);
        }

        public void SendUnityAdsLocalhostRedirectEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.50";
            @event.EventName = "unityads";
            @event.EventCategory = "system";
            @event.EventLabel = "localhost redirect";
            @event.Screen = "unityads";

            SendEvent(@event);
        }

        /// <summary>
        /// Reports buying a scratch ticket with a fixed EventValue of 1 and 500 coins.
        /// </summary>
        public void SendScratchLotteryPurchaseEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.55";
            @event.EventName = "scratch lottery";
            @event.EventCategory = "purchase";
            @event.EventLabel = "get scratch ticket";
            @event.EventValue = 1;
            @event.CoinOperations = 500;
            @event.Screen = "scratch lottery";

            SendEvent(@event);
        }

        /// <summary>
        /// Reports a scratch-lottery prize; coins go to CoinOperations and bonuses to
        /// ItemOperations.
        /// </summary>
        public void SendScratchLotteryAppRewardEvent(RewardType rewardType, int count, int index)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.56";
            @event.EventName = "scratch lottery";
            @event.EventCategory = "app reward";

            // No default branch: other reward types send no label and no count, and are not
            // logged.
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

            // The caller's zero-based index is sent one-based, e.g. index 2 is sent as 3.
            @event.Value2 = index + 1;
            @event.Screen = "scratch lottery";

            SendEvent(@event);
        }

        public void SendScratchLotteryScreenViewEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.57";
            @event.EventName = "scratch lottery";
            @event.EventCategory = "screen view";
            @event.Screen = "scratch lottery";

            SendEvent(@event);
        }

        public void SendSeasonsMapScreenViewEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.58";
            @event.EventName = "seasons map";
            @event.EventCategory = "screen view";
            @event.Screen = "seasons map";

            SendEvent(@event);
        }

        /// <summary>
        /// The zero-based index is sent one-based in EventValue.
        /// </summary>
        public void SendSeasonsMapClickEvent(int index)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.59";
            @event.EventName = "seasons map";
            @event.EventCategory = "click";
            @event.Screen = "seasons map";
            @event.EventValue = index + 1;

            SendEvent(@event);
        }

        /// <summary>
        /// Label is "step " plus the step number, e.g. step 4 gives "step 4"; Text1 tells whether
        /// the step was shown or closed.
        /// </summary>
        public void SendTutorScreenView(int step, bool isShow)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.51";
            @event.EventName = "tutor";
            @event.EventCategory = "screen view";
            @event.EventLabel = "step " + step;
            @event.Text1 = isShow ? "show" : "close";
            @event.Screen = "special";
            @event.LocationMode = "special";

            SendEvent(@event);
        }

        /// <summary>
        /// The flag picks the open or close label; the screen is "not level" either way.
        /// </summary>
        public void SendSpecialLocationNavigation(bool isOpen)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.52";
            @event.EventName = "special location";
            @event.EventCategory = "navigation";
            @event.EventLabel = isOpen ? "open location click" : "close location click";
            @event.Screen = "not level";

            SendEvent(@event);
        }

        /// <summary>
        /// Fixed reward amount of 1000 coins.
        /// </summary>
        public void SendSpecialLocationAppRewardGetCoins()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.53";
            @event.EventName = "special location";
            @event.EventCategory = "app reward";
            @event.EventLabel = "get coins";
            @event.CoinOperations = 1000;
            @event.Screen = "special location";

            SendEvent(@event);
        }

        /// <summary>
        /// Fixed value of 48 in Value2.
        /// </summary>
        public void SendSpecialLocationAppRewardUnlim()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.54";
            @event.EventName = "special location";
            @event.EventCategory = "app reward";
            @event.EventLabel = "unlim";
            @event.Value2 = 48;
            @event.Screen = "special location";

            SendEvent(@event);
        }

        /// <summary>
        /// Reports a crystal-shop purchase with the pack label, a soft-purchase number, coins
        /// granted, crystals spent and the total bonus items granted.
        /// </summary>
        public void SendGetItemSoftPurchaseEvent(MetaworldShopType shopType, int crystals, Dictionary<RewardType, int> rewards)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "4.6";
            @event.EventName = "get item";
            @event.EventCategory = "soft purchase";

            // No default branch: shop types other than the four products leave the label unset
            // without logging.
            switch (shopType)
            {
                case MetaworldShopType.Product1:
                    @event.EventLabel = "pack1";
                    break;

                case MetaworldShopType.Product2:
                    @event.EventLabel = "pack2";
                    break;

                case MetaworldShopType.Product3:
                    @event.EventLabel = "pack3";
                    break;

                case MetaworldShopType.Product4:
                    @event.EventLabel = "pack4";
                    break;
            }

            // Uses the soft-purchase counter, shared with SendGetCrystalsEvent and separate from
            // the extra-purchase counter.
            @event.EventCount = Model.Root.Player.SoftPurchases.GetAndIncreaseSoftPurchaseId();

            // Coins are optional in the rewards; without them CoinOperations stays as the factory
            // set it.
            if (rewards.ContainsKey(RewardType.Coins))
            {
                @event.CoinOperations = rewards[RewardType.Coins];
            }

            @event.SoftCoinOperations = crystals;

            List<RewardType> rewardTypes = new List<RewardType>
            {
                RewardType.CrossLinesBonus, RewardType.LineBonus, RewardType.MixerBonus, RewardType.RhombusBonus,
                RewardType.SingleBonus,
            };

            // Adds up whichever of the five bonus types are present, e.g. rewards {Coins: 100,
            // LineBonus: 2, SingleBonus: 3} give ItemOperations 5 and CoinOperations 100; an empty
            // dictionary gives 0.
            int overalItems = 0;
            foreach (RewardType rewardType in rewardTypes)
            {
                if (rewards.ContainsKey(rewardType))
                {
                    overalItems += rewards[rewardType];
                }
            }

            @event.ItemOperations = overalItems;
            @event.Screen = "item store soft";

            SendEvent(@event);
        }

        /// <summary>
        /// WinLevel gives "by win level"; any other source is reported as "by full meta".
        /// </summary>
        public void SendGetCrystalsEvent(CrystalsSource source, int count, int level)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "7.9";
            @event.EventName = "get crystalls";
            @event.EventCategory = "get coins soft";
            @event.EventLabel = source == CrystalsSource.WinLevel ? "by win level" : "by full meta";
            @event.EventCount = Model.Root.Player.SoftPurchases.GetAndIncreaseSoftPurchaseId();
            @event.SoftCoinOperations = count;
            @event.Value2 = level;
            @event.Screen = "level win";

            SendEvent(@event);
        }

        /// <summary>
        /// Sets no screen, so Screen stays as the factory set it.
        /// </summary>
        public void SendLeaderboardsScreenViewEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "7.10";
            @event.EventName = "leaderboard";
            @event.EventCategory = "screen view";

            SendEvent(@event);
        }

        /// <summary>
        /// Reports the server check of a purchase: the result code is grouped into a label and also
        /// sent raw, with price, coins, store id, response text, first error and trimmed order id.
        /// </summary>
        public void SendTransactionServerEvent(IPaymentCheckResult checkResult)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "6.8";
            @event.EventName = "transaction server";
            @event.EventCategory = "transaction";

            // Success is "valid", transport and server failures are "undef", and invalid-item or
            // state errors are "risk"; other codes leave the label unset.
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

            ShopItemType shopItemType = checkResult.GetItem().GetShopType();

            @event.EventValue = (int)(_shopController.GetDefaultPriceValueForItem(shopItemType) * 100);

            // Unlike the offer events, coins are read only when the purchase rewards contain a
            // Coins entry, so a coinless item leaves Value3 unset.
            Dictionary<RewardType, int> dictionaryRewardIntValues =
                _shopController.GetRewardForPurchase(shopItemType);
            if (dictionaryRewardIntValues.ContainsKey(RewardType.Coins))
            {
                @event.Value3 = dictionaryRewardIntValues[RewardType.Coins];
            }

            // The raw numeric code goes into Value6 alongside the grouped label.
            @event.Value6 = (int)checkResult.GetCode();
            @event.Text1 = _shopController.GetIdForItem(shopItemType);
            // The response text is kept only when the item has no order id; the order-id check
            // below overwrites Text3 otherwise.
            @event.Text3 = checkResult.GetResponceString();

            // Only the first error is reported, e.g. code 7 with reason "x" and message "y" gives
            // Value2 7 and Text2 "x y"; further errors are dropped.
            List<CheckResultError> errors = checkResult.GetErrors();
            if (errors.Count > 0)
            {
                @event.Value2 = errors[0].ErrorCode;
                @event.Text2 = errors[0].Reason + " " + errors[0].Message;
            }

            if (checkResult.GetItem().GetOrderId() != null)
            {
                // Same end-trimming as the successful-transaction event, applied to the order id.
                @event.Text3 = checkResult.GetItem().GetOrderId().Trim("ABCDEFGHIKLMNOPQRSTVXYZ.".ToCharArray());
            }

            SendEvent(@event);
        }

        public void SendTransactionRestoreClickEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.60";
            @event.EventName = "transaction restore";
            @event.EventCategory = "click";
            @event.Screen = "not level";

            SendEvent(@event);
        }

        /// <summary>
        /// Requires a check result whose item has a non-null order id, since Trim is called on it
        /// directly.
        /// </summary>
        public void SendTransactionFailedScreenViewEvent(PurchaseData purchaseData)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.61";
            @event.EventName = "transaction failed";
            @event.EventCategory = "screen view";
            @event.Text3 = purchaseData.CheckResult.GetItem().GetOrderId()
                .Trim("ABCDEFGHIKLMNOPQRSTVXYZ.".ToCharArray());
            @event.Screen = "not level";

            SendEvent(@event);
        }

        /// <summary>
        /// Same order-id requirement and trimming as the failed-transaction view.
        /// </summary>
        public void SendTransactionFailedClickEvent(PurchaseData purchaseData)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.62";
            @event.EventName = "transaction failed";
            @event.EventCategory = "click";
            @event.EventLabel = "send from transaction failed";
            @event.Text3 = purchaseData.CheckResult.GetItem().GetOrderId()
                .Trim("ABCDEFGHIKLMNOPQRSTVXYZ.".ToCharArray());
            @event.Screen = "not level";

            SendEvent(@event);
        }

        /// <summary>
        /// Reports moves granted for watching an ad, with a fixed EventValue of 3.
        /// </summary>
        public void SendGetExtraMovesAppGiftEvent()
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create(true);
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
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.63";
            @event.EventName = "digger";
            @event.EventCategory = "start meta";
            @event.Screen = "meta game";

            SendEvent(@event);
        }

        /// <summary>
        /// Reports the end of a digger run: score, moves used, the one-based cell and the reward
        /// tier.
        /// </summary>
        public void SendDiggerEndMetaEvent(int score,
            int rewardId,
            int usedMoves,
            int column,
            int row)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.64";
            @event.EventName = "digger";
            @event.EventCategory = "end meta";
            @event.EventValue = score;
            @event.Value2 = usedMoves;
            // Column and row are zero-based and sent one-based, e.g. column 0 and row 4 give
            // Value3 1 and Value4 5.
            @event.Value3 = column + 1;
            @event.Value4 = row + 1;
            // The reward id becomes a tier name, e.g. 2 gives "tier2".
            @event.Text2 = $"tier{rewardId}";
            @event.Screen = "meta game";

            SendEvent(@event);
        }

        /// <summary>
        /// Reports a digger booster use with the same score, moves and one-based cell fields as the
        /// end event.
        /// </summary>
        public void SendDiggerUseBoosterEvent(BoosterModel.Type boosterType,
            int score,
            int usedMoves,
            int column,
            int row)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.65";
            @event.EventName = "digger";
            @event.EventCategory = "use booster";

            // No default branch: other booster types send no label and are not logged.
            switch (boosterType)
            {
                case BoosterModel.Type.Bomb:
                    @event.EventLabel = "bomb";
                    break;

                case BoosterModel.Type.FirstAidKit:
                    @event.EventLabel = "aid_kit";
                    break;

                case BoosterModel.Type.Pepper:
                    @event.EventLabel = "pepper";
                    break;

                case BoosterModel.Type.Perforator:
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
        /// Coins go to CoinOperations and unlimited lives to EventValue; any other reward type is
        /// logged and sends no label or count.
        /// </summary>
        public void SendDevelopersRewardAppGiftEvent(RewardType rewardType, int count)
        {
            MainAnalyticsEvent @event = _mainAnalyticsEventFactory.Create();
            @event.EventId = "10.66";
            @event.EventName = "developers reward";
            @event.EventCategory = "app gift";

            switch (rewardType)
            {
                case RewardType.Coins:
                    @event.EventLabel = "coins";
                    @event.CoinOperations = count;
                    break;

                case RewardType.UnlimitedLives:
                    @event.EventLabel = "unlim";
                    @event.EventValue = count;
                    break;

                default:
                    Log.Info($"No implementation for {rewardType}", LogContext.Default);
                    break;
            }

            @event.Screen = "appstart";

            SendEvent(@event);
        }

        /// <summary>
        /// Maps the ad context to the screen used by the Unity Ads start and finish events; an
        /// unmapped context is logged and yields an empty string.
        /// </summary>
        private string GetAdsScreen(AdsContext context)
        {
            switch (context)
            {
                case AdsContext.Coins:
                    return "coins";

                case AdsContext.Moves:
                    return "moves";

                default:
                    Log.Info($"No implementation for {context}", LogContext.Default);
                    break;
            }

            return String.Empty;
        }

        /// <summary>
        /// Shared by every event labelled with a bonus id; the first three names match the labels
        /// the daily-bonus and scratch-lottery events write for the same bonus types, and an
        /// unmapped id is logged and yields an empty string.
        /// </summary>
        private string GetBonusName(BonusId bonusId)
        {
            switch (bonusId)
            {
                case BonusId.Line:
                    return "v_line";

                case BonusId.Mixer:
                    return "shuffle";

                case BonusId.Single:
                    return "one_tile";

                case BonusId.CrossLines:
                    return "storm";

                case BonusId.Rhombus:
                    return "cannon";

                default:
                    Log.Info($"No implementation for {bonusId}", LogContext.Default);
                    break;
            }

            return String.Empty;
        }

        /// <summary>
        /// All logging from this controller, including LogEvent below, goes to the default context.
        /// </summary>
        protected override LogContext GetLogContext()
        {
            return LogContext.Default;
        }

        /// <summary>
        /// Builds one log entry per event: "id. name, category", then the label when non-empty,
        /// then a newline and the event's JSON, e.g. "2.5. win game, end game, 3 stars" followed by
        /// the JSON.
        /// </summary>
        protected override void LogEvent<T>(T @event)
        {
            string logText = @event.EventId + ". " + @event.EventName + ", " + @event.EventCategory;

            if (!String.IsNullOrEmpty(@event.EventLabel))
            {
                logText += ", " + @event.EventLabel;
            }

            logText += "\n" + @event.ToJsonString();
            Log.Info(logText, GetLogContext());
        }
    }
}
