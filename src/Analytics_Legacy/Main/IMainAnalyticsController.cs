/*
 * Declares the analytics surface the game reports to: one void Send method per event, grouped into
 * regions for first-start system events, authorization, purchases, cross-promotion, level
 * lifecycle, windows, invites, paid ads, updates, game services, video ads, the scratch lottery,
 * payments, a digger mini-game and developer rewards. Each caller passes the event's context as
 * arguments, such as a level's task list, a bonus id or a shop item type. Since every method
 * returns void, no caller learns whether a send succeeded. LoginCallReason is the only stored
 * value, and the two enums at the end supply that property and one event parameter.
 */
using System.Collections.Generic;
using Facebook.Analytics;
using Game_Legacy;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Models.Roots.Players.Payments;
using Scenes.Match3.Bonuses;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using SocialNetworks;
using Windows_Legacy;
using Windows_Legacy.AppFeatures;
using Windows_Legacy.Authorization;
using Windows_Legacy.BuyBonus;
using Windows_Legacy.ClearField;
using Windows_Legacy.GameServices;
using Windows_Legacy.MainContainer;
using Windows_Legacy.Lives;

namespace Analytics_Legacy.Main
{
    public interface IMainAnalyticsController
    {
        /// <summary>
        /// The only read-write member, so a caller can store why a login was requested and read it
        /// back later; its values are the LoginCallReason members defined below.
        /// </summary>
        LoginCallReason LoginCallReason { get; set; }
        
        #region first start systems

        /// <summary>
        /// First-start events take no arguments, so any level, language or user detail they report
        /// comes from the implementation, not the caller.
        /// </summary>
        void SendRunLevelEvent();
        void SendSystemLanguageEvent();
        void SendInitLevelEvent();
        void SendInitUserEvent();

        #endregion
        
        #region my events

        void SendAppStartEvent();
        /// <summary>
        /// Authorization and friend-data events identify the social network involved; the failure
        /// event takes free text instead.
        /// </summary>
        void SendAuthOpenFormEvent(SocialNetworkId socialNetworkId);
        void SendAuthFailEvent(string text);
        void SendGetFriendsInAppEvent(SocialNetworkId socialNetworkId);
        void SendGetAllFriendsEvent(SocialNetworkId socialNetworkId);
        void SendGetUserDataEvent(SocialNetworkId socialNetworkId);
        /// <summary>
        /// The purchase events carry different detail: a click carries the item type and
        /// transaction context, a success the full PurchaseData, and a cancellation only the item
        /// type.
        /// </summary>
        void SendClickBuyEvent(ShopItemType shopItemType, TransactionContext_Legacy contextLegacy);
        void SendSuccessfulTransactionEvent(PurchaseData purchaseData);
        void SendCanceledTransactionEvent(ShopItemType shopType);
        /// <summary>
        /// These overloads differ only by the promoted app name; in all three cross-promo methods,
        /// omitting bannersCount sends 0.
        /// </summary>
        void SendCrossPromoScreenViewEvent(string crossPromoAppName, CrossPromo.CrossPromoType crossPromoType, int bannersCount = 0);
        void SendCrossPromoScreenViewEvent(CrossPromo.CrossPromoType crossPromoType, int bannersCount = 0);
        void SendCrossPromoOpenAppEvent(string crossPromoAppName, CrossPromo.CrossPromoType crossPromoType, int bannersCount = 0);
        /// <summary>
        /// Every level-lifecycle event carries the level's task list; only a new game also carries
        /// the season number.
        /// </summary>
        void SendNewGameEvent(int season, List<Task> tasks);
        void SendReplayGameEvent(List<Task> tasks);
        void SendWinGameEvent(List<Task> tasks);
        void SendLoseGameEvent(List<Task> tasks);
        void SendExitGameEvent(List<Task> tasks);
        #region Windows

        void SendTileTimerPurchase();
        void SendGetExtraMovesEvent();
        void SendLostTargetEvent();
        /// <summary>
        /// Reports why the lives window opened and how many lives were restored.
        /// </summary>
        void SendRestoreAttemptsEvent(LivesWindowCallReason callReason, int livesCountRestored);
        void SendUseItemEvent(BonusId bonusId);
        /// <summary>
        /// Getting a bonus reports the bonus, the package it came in and the reason the use was
        /// requested.
        /// </summary>
        void SendGetItemEvent(BonusId bonusId, BonusPackageType packageType, UseBonusCallReason callReason);
        void SendSpecialOfferEvent(ShopItemType shopType, Windows_Legacy.RegularOffers.PopupWindowShowPlace callReason);
        void SendExtraTransactionEvent(BonusId bonusId, ShopItemType shopType);
        void SendOpenEpisodeEvent(int season);
        void SendDailyBonusGift();
        void SendExitLevelScreenEvent(List<Task> tasks);
        void SendViewMoveStore();
        void SendLostTargetScreenViewEvent();
        void SendViewAttemptStoreEvent(LivesWindowCallReason callReason);
        /// <summary>
        /// notificationsCount is reported as the caller passes it, alongside the window's call
        /// reason.
        /// </summary>
        void SendRestoreAttemptsNotificationEvent(LivesWindowCallReason callReason, int notificationsCount);
        void SendViewCoinStoreClickEvent();
        void SendViewCoinStoreNeedEvent(TransactionContext_Legacy contextLegacy);
        void SendBoastOfVictoryWallPostEvent();
        void SendLevelChampionScreenViewEvent();
        void SendLevelChampionWallPost();
        /// <summary>
        /// This overload carries a season; the parameterless SendOpenEpisodeScreenViewEvent further
        /// down reports the same screen without one.
        /// </summary>
        void SendOpenEpisodeScreenViewEvent(int season);
        #region Invite Friends

        void SendInviteScreenView(Windows_Legacy.InviteFriends.InviteFriendsCallReason callReason);
        /// <summary>
        /// invitesCount is sent together with the reason the invite window was opened.
        /// </summary>
        void SendInviteInvitation(Windows_Legacy.InviteFriends.InviteFriendsCallReason callReason, int invitesCount);

        #endregion
        
        void SendAppDailyBonusScreenViewEvent();

        #endregion
        
        void SendAppActivateSystemEvent();
        void SendAppDeactivateSystemEvent();
        void SendSettingNavigationEvent();
        void SendCloseAppNavigationEvent();
        void SendTileTimerScreenView();
        void SendAuthWindowScreenViewEvent();
        void SendGetUserDataAppGiftEvent(SocialNetworkId socialNetworkId);
        
        #region PaidAd

        void SendPaidAdInterfaceShowNewButtonEvent();
        void SendPaidAdInterfaceShowButtonEvent();
        /// <summary>
        /// Only the screen-view event of the paid-ad group takes an AdsContext; the others take no
        /// arguments.
        /// </summary>
        void SendPaidAdScreenViewEvent(Ads_Legacy.AdsContext adsContext);
        void SendPaidAdClickEvent();
        void SendPaidAdAppGiftEvent();

        #endregion
        
        #region Windows

        void SendUpdateLabelScreenViewEvent();
        void SendUpdateWindowScreenViewEvent(ApplicationUpdate.ApplicationUpdateCallReason callReason);
        void SendUpdateLableClick();
        void SendUpdateWindowClick(ApplicationUpdate.ApplicationUpdateCallReason callReason);
        /// <summary>
        /// Completion of an update carries the reason it was started and lastVersion as an int.
        /// </summary>
        void SendUpdateCompletedSystem(ApplicationUpdate.ApplicationUpdateCallReason updateCallReason, int lastVersion);
        void SendUpdateLevelsEndedScreenViewEvent();
        void SendUpdateLevelsEndedClickEvent();
        void SendFieldCapturedScreenViewEvent(ClearFieldType clearFieldType);
        /// <summary>
        /// Capturing the field reports its ClearFieldType and the price paid to clear it.
        /// </summary>
        void SendFieldCapturedPurchasedEvent(ClearFieldType clearFieldType, int clearPrice);
        /// <summary>
        /// reason is one of the LastTargetReason values below (show, use item, lose).
        /// </summary>
        void SendLastTargetScreenViewEvent(LastTargetReason reason, int singleBonusCount);
        void SendPaidAdScreenViewVideoSkippedEvent();

        #endregion
        
        void SendOpenEpisodeScreenViewEvent();
        void SendGetItemScreenViewEvent(BonusId bonusId);
        void SendUseItemClickEvent(BonusId bonusId);
        void SendInitGameServicesEvent();
        /// <summary>
        /// Both login events report whether this is the first login and the resulting login state.
        /// </summary>
        void SendAutoLoginGameServicesEvent(bool isFirstLogin, GPG.GPGLoginState state);
        void SendClickLoginGameServicesEvent(bool isFirstLogin, GPG.GPGLoginState state);
        void SendOpenWindowGameServicesEvent();
        void SendAchieveGameServicesEvent();
        /// <summary>
        /// The achievement is identified only by its name string.
        /// </summary>
        void SendAchievemenetsEvent(string achievementName);
        
        #region UnityAds

        /// <summary>
        /// Reports which ads context requested the video and how the show ended.
        /// </summary>
        void SendUnityAdsVideoFinishedEvent(Ads_Legacy.AdsContext callReason, Ads_Legacy.ShowResult result);
        void SendUnityAdsLoadingCompletedEvent();
        void SendUnityAdsLoadingFailedEvent();
        void SendUnityAdsLocalhostRedirectEvent();

        #endregion
        
        #region ScratchLottery
        
        void SendScratchLotteryPurchaseEvent();
        /// <summary>
        /// Each lottery reward reports its type, amount and position index.
        /// </summary>
        void SendScratchLotteryAppRewardEvent(Rewards_Legacy.RewardType rewardType, int count, int index);
        void SendScratchLotteryScreenViewEvent();
        
        #endregion
        
        void SendSeasonsMapScreenViewEvent();
        void SendSeasonsMapClickEvent(int index);
        /// <summary>
        /// step identifies the tutorial step; isShow tells whether it is being shown.
        /// </summary>
        void SendTutorScreenView(int step, bool isShow);
        void SendSpecialLocationNavigation(bool isOpen);
        void SendSpecialLocationAppRewardGetCoins();
        void SendSpecialLocationAppRewardUnlim();
        /// <summary>
        /// rewards maps each reward type to its amount; crystals and shopType are sent beside it.
        /// </summary>
        void SendGetItemSoftPurchaseEvent(Metaworld.MetaworldShopType shopType, int crystals, Dictionary<Rewards_Legacy.RewardType, int> rewards);
        /// <summary>
        /// Crystal gains report their source, amount and the level they came from.
        /// </summary>
        void SendGetCrystalsEvent(Crystals.CrystalsSource source, int count, int level);
        void SendLeaderboardsScreenViewEvent();
        
        #region Payment

        /// <summary>
        /// Sends the server's IPaymentCheckResult for a transaction.
        /// </summary>
        void SendTransactionServerEvent(IPaymentCheckResult checkResult);
        void SendTransactionRestoreClickEvent();
        void SendTransactionFailedScreenViewEvent(PurchaseData purchaseData);
        void SendTransactionFailedClickEvent(PurchaseData purchaseData);

        #endregion
        
        void SendGetExtraMovesAppGiftEvent();
        
        #region DdDigger

        void SendDiggerStartMetaEvent();
        /// <summary>
        /// The end event carries score, reward id, moves used and the column and row position.
        /// </summary>
        void SendDiggerEndMetaEvent(int score, int rewardId, int usedMoves, int column, int row);

        /// <summary>
        /// Same position and progress fields as the end event, with the booster type in place of
        /// the reward id.
        /// </summary>
        void SendDiggerUseBoosterEvent(Digger.BoosterModel.Type boosterType, int score, int usedMoves, int column,
            int row);

        #endregion
        
        #region Developers

        /// <summary>
        /// Developer rewards report the reward type and amount.
        /// </summary>
        void SendDevelopersRewardAppGiftEvent(Rewards_Legacy.RewardType rewardType, int count);

        #endregion
        
        #endregion
    }

    /// <summary>
    /// Values stored in LoginCallReason: where in the game a login was requested.
    /// </summary>
    public enum LoginCallReason
    {
        PlayWithFriends,
        JoinFriendsFromMap,
        AppTask,
        StartGameButton,
        WinGameButton,
        WinGame,
        LivesWindow
    }

    /// <summary>
    /// Passed as the reason argument of SendLastTargetScreenViewEvent.
    /// </summary>
    public enum LastTargetReason
    {
        Show,
        UseItem,
        Lose
    }
}
