/*
 * Declares the analytics contract the game calls to report events: app lifecycle, social login,
 * purchases, cross-promotion, level sessions, bonuses, ads, updates, game services, lotteries and
 * the metaworld shop. Each Send method receives only the context for its own event, such as an
 * enum reason, a count, PurchaseData or the level's LevelTarget list, so callers depend on this
 * interface instead of a concrete sender. Six methods take that target list: new, replay, win,
 * lose and exit of a game, and the exit-level screen. The writable LoginCallReason property is the
 * only state the contract exposes, and LastTargetReason is consumed by
 * SendLastTargetScreenViewEvent.
 */
using System.Collections.Generic;
using Mitaro.TreasureHunters.CrossPromo;
using Mitaro.TreasureHunters.Game;
using Mitaro.TreasureHunters.Payment;
using Mitaro.TreasureHunters.Social;
using Mitaro.TreasureHunters.Windows.BuyBonus;
using Mitaro.TreasureHunters.Windows.InviteFriends;
using Mitaro.TreasureHunters.Windows.Lives;
using Mitaro.TreasureHunters.Windows.RegularOffers;

using Mitaro.TreasureHunters.ApplicationUpdate;
using Mitaro.TreasureHunters.Windows.ClearField;

using Mitaro.TreasureHunters.GPG;
using UnityEngine.Advertisements;
using Mitaro.TreasureHunters.Ads;

using Mitaro.TreasureHunters.Metaworld;
using Mitaro.TreasureHunters.Rewards;
using Mitaro.TreasureHunters.Crystals;
using Mitaro.TreasureHunters.Windows.LevelDefeat;

namespace Mitaro.TreasureHunters.Analytics.Main
{
    /// <summary>
    /// Why a login was requested. Values are implicit, from PlayWithFriends = 0 to LivesWindow = 6,
    /// so inserting a member shifts every later number.
    /// </summary>
    public enum LoginCallReason
    {
        PlayWithFriends,
        JoinFriendsFromMap,
        AppTask,
        StartGameButton,
        WinGameButton,
        WinGame,
        LivesWindow,
    }

    /// <summary>
    /// What brought up the last-target screen; passed as the first argument of
    /// SendLastTargetScreenViewEvent, with Show = 0, UseItem = 1 and Lose = 2.
    /// </summary>
    public enum LastTargetReason
    {
        Show,
        UseItem,
        Lose,
    }

    public interface IMainAnalyticsController
    {
        /// <summary>
        /// No Send method takes a LoginCallReason parameter, so the reason for a login reaches
        /// analytics only through this read-write property.
        /// </summary>
        LoginCallReason LoginCallReason { get; set; }
        void SendRunLevelEvent();

        void SendSystemLanguageEvent();

        void SendInitLevelEvent();

        void SendInitUserEvent();

        void SendAppStartEvent();

        void SendAuthOpenFormEvent(SocialNetworkType socialType);

        void SendAuthFailEvent(string text);

        void SendGetFriendsInAppEvent(SocialNetworkType socialType);

        void SendGetAllFriendsEvent(SocialNetworkType socialType);

        void SendGetUserDataEvent(SocialNetworkType socialType);

        void SendClickBuyEvent(ShopItemType shopItemType, TransactionContext context);

        void SendSuccessfulTransactionEvent(PurchaseData purchaseData);

        void SendCanceledTransactionEvent(ShopItemType shopType);

        /// <summary>
        /// This overload names the promoted app and the next one does not. bannersCount defaults to
        /// 0 here, in the next overload and in SendCrossPromoOpenAppEvent, so callers reaching them
        /// through this interface can leave it out.
        /// </summary>
        void SendCrossPromoScreenViewEvent(string crossPromoAppName, CrossPromoType crossPromoType, int bannersCount = 0);

        void SendCrossPromoScreenViewEvent(CrossPromoType crossPromoType, int bannersCount = 0);

        void SendCrossPromoOpenAppEvent(string crossPromoAppName, CrossPromoType crossPromoType, int bannersCount = 0);

        /// <summary>
        /// Only the new-game event carries a season number; the replay, win, lose and exit events
        /// receive just the target list.
        /// </summary>
        void SendNewGameEvent(int season, List<LevelTarget> targets);

        void SendReplayGameEvent(List<LevelTarget> targets);

        void SendWinGameEvent(List<LevelTarget> targets);

        void SendLoseGameEvent(List<LevelTarget> targets);

        void SendExitGameEvent(List<LevelTarget> targets);

        void SendTileTimerPurchase();

        void SendGetExtraMovesEvent();

        void SendLostTargetEvent();

        /// <summary>
        /// The restore-attempts and notification events share LivesWindowCallReason but differ in
        /// their count: lives restored here, notifications sent in
        /// SendRestoreAttemptsNotificationEvent.
        /// </summary>
        void SendRestoreAttemptsEvent(LivesWindowCallReason callReason, int livesCountRestored);

        void SendUseItemEvent(BonusType bonusType);

        void SendGetItemEvent(BonusType bonusType, BonusPackageType packageType, UseBonusCallReason callReason);

        void SendSpecialOfferEvent(ShopItemType shopType, PopupWindowShowPlace callReason);

        void SendExtraTransactionEvent(BonusType bonusType, ShopItemType shopType);

        void SendOpenEpisodeEvent(int season);

        void SendDailyBonusGift();

        void SendExitLevelScreenEvent(List<LevelTarget> targets);

        void SendViewMoveStore();

        void SendLostTargetScreenViewEvent();

        void SendViewAttemptStoreEvent(LivesWindowCallReason callReason);

        void SendRestoreAttemptsNotificationEvent(LivesWindowCallReason callReason, int notificationsCount);

        void SendViewCoinStoreClickEvent();

        void SendViewCoinStoreNeedEvent(TransactionContext context);

        void SendBoastOfVictoryWallPostEvent();

        void SendLevelChampionScreenViewEvent();

        void SendLevelChampionWallPost();

        void SendOpenEpisodeScreenViewEvent(int season);

        void SendInviteScreenView(InviteFriendsCallReason callReason);

        void SendInviteInvitation(InviteFriendsCallReason callReason, int invitesCount);

        void SendAppDailyBonusScreenViewEvent();

        void SendAppActivateSystemEvent();

        void SendAppDeactivateSystemEvent();

        void SendSettingNavigationEvent();

        void SendCloseAppNavigationEvent();

        void SendTileTimerScreenView();

        void SendAuthWindowScreenViewEvent();

        void SendGetUserDataAppGiftEvent(SocialNetworkType socialType);

        void SendPaidAdInterfaceShowNewButtonEvent();

        void SendPaidAdInterfaceShowButtonEvent();

        void SendPaidAdScreenViewEvent();

        void SendPaidAdClickEvent();

        void SendPaidAdAppGiftEvent();

        void SendUpdateLabelScreenViewEvent();

        void SendUpdateWindowScreenViewEvent(ApplicationUpdateCallReason callReason);

        void SendUpdateLableClick();

        void SendUpdateWindowClick(ApplicationUpdateCallReason callReason);

        void SendUpdateCompletedSystem(ApplicationUpdateCallReason updateCallReason, int lastVersion);

        void SendUpdateLevelsEndedScreenViewEvent();

        void SendUpdateLevelsEndedClickEvent();

        void SendFieldCapturedScreenViewEvent(ClearFieldType clearFieldType);

        void SendFieldCapturedPurchasedEvent(ClearFieldType clearFieldType, int clearPrice);

        void SendLastTargetScreenViewEvent(LastTargetReason reason, int singleBonusCount);

        void SendPaidAdScreenViewVideoSkippedEvent();

        /// <summary>
        /// Overload without a season argument of SendOpenEpisodeScreenViewEvent(int season)
        /// declared above; callers pick the form by whether they have a season.
        /// </summary>
        void SendOpenEpisodeScreenViewEvent();

        void SendGetItemScreenViewEvent(BonusType bonusType);

        void SendUseItemClickEvent(BonusType bonusType);

        void SendInitGameServicesEvent();

        /// <summary>
        /// isFirstLogin together with GPGLoginState (Start, Success or Fail) lets one method report
        /// each stage of an automatic login; the click variant below takes the same pair for a
        /// login started by the player.
        /// </summary>
        void SendAutoLoginGameServicesEvent(bool isFirstLogin, GPGLoginState state);

        void SendClickLoginGameServicesEvent(bool isFirstLogin, GPGLoginState state);

        void SendOpenWindowGameServicesEvent();

        void SendAchieveGameServicesEvent();

        void SendAchievemenetsEvent(string achievementName);

        /// <summary>
        /// ShowResult is the Unity Ads outcome type from UnityEngine.Advertisements; AdsContext
        /// names where the video was requested.
        /// </summary>
        void SendUnityAdsVideoFinishedEvent(AdsContext callReason, ShowResult result);

        void SendUnityAdsLoadingCompletedEvent();

        void SendUnityAdsLoadingFailedEvent();

        void SendUnityAdsLocalhostRedirectEvent();

        void SendScratchLotteryPurchaseEvent();

        void SendScratchLotteryAppRewardEvent(RewardType rewardType, int count, int index);

        void SendScratchLotteryScreenViewEvent();

        void SendSeasonsMapScreenViewEvent();

        void SendSeasonsMapClickEvent(int index);

        void SendTutorScreenView(int step, bool isShow);

        void SendSpecialLocationNavigation(bool isOpen);

        void SendSpecialLocationAppRewardGetCoins();

        void SendSpecialLocationAppRewardUnlim();

        /// <summary>
        /// rewards maps each RewardType to an amount and is sent alongside the metaworld shop type
        /// and a crystals count.
        /// </summary>
        void SendGetItemSoftPurchaseEvent(MetaworldShopType shopType, int crystals, Dictionary<RewardType, int> rewards);

        void SendGetCrystalsEvent(CrystalsSource source, int count, int level);

        void SendLeaderboardsScreenViewEvent();

        /// <summary>
        /// Takes an IPaymentCheckResult, whereas the successful and failed transaction events take
        /// PurchaseData and the canceled one takes only a ShopItemType.
        /// </summary>
        void SendTransactionServerEvent(IPaymentCheckResult checkResult);

        void SendTransactionRestoreClickEvent();

        void SendTransactionFailedScreenViewEvent(PurchaseData purchaseData);

        void SendTransactionFailedClickEvent(PurchaseData purchaseData);

        void SendGetExtraMovesAppGiftEvent();
    }
}
