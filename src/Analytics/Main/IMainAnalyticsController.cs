/*
 * Declares the main analytics reporting contract and two enums that feed it. Apart from the
 * LoginCallReason property, every member returns void, so no send gives the caller a result or a
 * failure signal. Event context travels in parameters drawn from many game areas: ads, purchases,
 * social networks, bonuses, update prompts, game services and digger mode. That spread is why the
 * file imports so many namespaces.
 */
using Ads;
using ApplicationUpdate;
using CrossPromo;
using Crystals;
using Digger;
using Game;
using GPG;
using Metaworld;
using Payment;
using Rewards;
using Social;
using UnityEngine.Advertisements;
using ShowResult = UnityEngine.Advertisements.ShowResult;
using Windows.BuyBonus;
using Windows.ClearField;
using Windows.InviteFriends;
using Windows.Lives;
using Windows.RegularOffers;
using Windows;
using Bonuses;

namespace Analytics.Main
{
    /// <summary>
    /// Context for a login request. No method takes it as a parameter, so it reaches the controller
    /// only through the LoginCallReason property.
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
    /// Situation for the last-target screen, passed to SendLastTargetScreenViewEvent together with
    /// a single-bonus count.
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
        /// Readable and writable, so it holds whatever was last assigned; nothing in the interface
        /// ties it to a particular send call.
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
        /// Two overloads share this name, and the other one drops the app name. bannersCount
        /// defaults to 0 here. C# takes optional-parameter defaults from the type a call is made
        /// through, so calls via this interface get 0 whatever default an implementation declares.
        /// </summary>
        void SendCrossPromoScreenViewEvent(string crossPromoAppName, CrossPromoType crossPromoType,
            int bannersCount = 0);

        void SendCrossPromoScreenViewEvent(CrossPromoType crossPromoType, int bannersCount = 0);
        void SendCrossPromoOpenAppEvent(string crossPromoAppName, CrossPromoType crossPromoType, int bannersCount = 0);

        /// <summary>
        /// Only the new-game event takes a season; the replay, win, lose and exit variants carry
        /// just the level's target list.
        /// </summary>
        void SendNewGameEvent(int season, System.Collections.Generic.List<LevelTarget> targets);
        void SendReplayGameEvent(System.Collections.Generic.List<LevelTarget> targets);
        void SendWinGameEvent(System.Collections.Generic.List<LevelTarget> targets);
        void SendLoseGameEvent(System.Collections.Generic.List<LevelTarget> targets);
        void SendExitGameEvent(System.Collections.Generic.List<LevelTarget> targets);

        void SendTileTimerPurchase();
        void SendGetExtraMovesEvent();
        void SendLostTargetEvent();
        void SendRestoreAttemptsEvent(LivesWindowCallReason callReason, int livesCountRestored);
        void SendUseItemEvent(BonusType bonusType);
        void SendGetItemEvent(BonusType bonusType, BonusPackageType packageType, UseBonusCallReason callReason);
        void SendSpecialOfferEvent(ShopItemType shopType, PopupWindowShowPlace callReason);
        void SendExtraTransactionEvent(BonusType bonusType, ShopItemType shopType);
        void SendOpenEpisodeEvent(int season);
        void SendDailyBonusGift();
        void SendExitLevelScreenEvent(System.Collections.Generic.List<LevelTarget> targets);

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
        /// <summary>
        /// The version here is an int, while IApplicationUpdateController exposes its versions as
        /// strings.
        /// </summary>
        void SendUpdateCompletedSystem(ApplicationUpdateCallReason updateCallReason, int lastVersion);
        void SendUpdateLevelsEndedScreenViewEvent();
        void SendUpdateLevelsEndedClickEvent();
        void SendFieldCapturedScreenViewEvent(ClearFieldType clearFieldType);
        void SendFieldCapturedPurchasedEvent(ClearFieldType clearFieldType, int clearPrice);
        void SendLastTargetScreenViewEvent(LastTargetReason reason, int singleBonusCount);
        void SendPaidAdScreenViewVideoSkippedEvent();

        /// <summary>
        /// Overload without the season argument taken by the other SendOpenEpisodeScreenViewEvent.
        /// </summary>
        void SendOpenEpisodeScreenViewEvent();
        void SendGetItemScreenViewEvent(BonusType bonusType);
        void SendUseItemClickEvent(BonusType bonusType);
        void SendInitGameServicesEvent();
        /// <summary>
        /// The automatic and click-triggered logins each pass the first-login flag and the
        /// GPGLoginState as separate arguments.
        /// </summary>
        void SendAutoLoginGameServicesEvent(bool isFirstLogin, GPGLoginState state);
        void SendClickLoginGameServicesEvent(bool isFirstLogin, GPGLoginState state);
        void SendOpenWindowGameServicesEvent();
        void SendAchieveGameServicesEvent();
        void SendAchievemenetsEvent(string achievementName);
        /// <summary>
        /// Pairs an AdsContext, the same type IAdsController.ShowAd receives, with the Unity Ads
        /// ShowResult.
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
        /// rewards is keyed by RewardType with an int per type, sent alongside a separate crystal
        /// amount.
        /// </summary>
        void SendGetItemSoftPurchaseEvent(MetaworldShopType shopType, int crystals,
            System.Collections.Generic.Dictionary<RewardType, int> rewards);

        void SendGetCrystalsEvent(CrystalsSource source, int count, int level);
        void SendLeaderboardsScreenViewEvent();
        void SendTransactionServerEvent(IPaymentCheckResult checkResult);
        void SendTransactionRestoreClickEvent();
        void SendTransactionFailedScreenViewEvent(PurchaseData purchaseData);
        void SendTransactionFailedClickEvent(PurchaseData purchaseData);
        void SendGetExtraMovesAppGiftEvent();

        void SendDiggerStartMetaEvent();

        /// <summary>
        /// The digger end event carries score, reward id, used moves, a column and a row as plain
        /// ints.
        /// </summary>
        void SendDiggerEndMetaEvent(int score, int rewardId, int usedMoves, int column,
            int row);

        /// <summary>
        /// Takes the same score, moves, column and row values as the end event, plus the
        /// BoosterModel.Type of the booster used.
        /// </summary>
        void SendDiggerUseBoosterEvent(BoosterModel.Type boosterType, int score, int usedMoves, int column,
            int row);
    }
}
