/*
 * Analytics surface for the game: SendEvent takes a ready AnalyticsEvent, while every other Send
 * method takes only the context of one occurrence, such as level targets, shop types, call reasons
 * or counts, and no event object. LoginCallReason is the one read-write member, so its value
 * persists between calls until reassigned; BundleVersion and GetNameForSocial are read-only
 * lookups.
 */
using System.Collections.Generic;
using UnityEngine.Advertisements;
using ShowResult = UnityEngine.Advertisements.ShowResult;
using Windows;
using GPG;
using Analytics;
using Analytics.Main;
using ApplicationUpdate;
using Social;
using Windows.ClearField;
using Windows.BuyBonus;
using Windows.InviteFriends;
using Windows.Lives;
using Bonuses;
using Ads;

public interface IAnalyticsController
{
	LoginCallReason LoginCallReason { get; set; }

	string BundleVersion { get; }

	string GetNameForSocial(SocialNetworkType socialType);

	void SendEvent(AnalyticsEvent @event);

	/// <summary>
	/// Friend counts are passed separately from the profile: app friends and invitable friends.
	/// </summary>
	void AddSocialData(SocialProfile profile, int inAppFriendsCount, int invFriendsCount);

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

	void SendClickBuyEvent(TransactionItem item, TransactionCallReason reason, ShopType shopType);

	void SendSuccessfulTransactionEvent(ShopType shopType, PurchaseData purchaseData);

	void SendCanceledTransactionEvent(ShopType shopType);

	/// <summary>
	/// bannersCount defaults to 0 in all three cross-promo methods, so omitting it reports zero
	/// banners; AppCrossPromo and CrossPromo are the same enum value, so the two cannot be told
	/// apart here.
	/// </summary>
	void SendCrossPromoScreenViewEvent(string crossPromoAppName, CrossPromoType crossPromoType, int bannersCount = 0);

	/// <summary>
	/// Overload without an app name; every other argument matches the one above.
	/// </summary>
	void SendCrossPromoScreenViewEvent(CrossPromoType crossPromoType, int bannersCount = 0);

	void SendCrossPromoOpenAppEvent(string crossPromoAppName, CrossPromoType crossPromoType, int bannersCount = 0);

	/// <summary>
	/// Only the new-game event carries a season; the replay, win, lose and exit events take just
	/// the target list.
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
	/// Pairs the lives window call reason with how many lives were restored.
	/// </summary>
	void SendRestoreAttemptsEvent(LivesWindowCallReason callReason, int livesCountRestored);

	void SendUseItemEvent(BonusType bonusType);

	/// <summary>
	/// Receiving a bonus reports its type, package type and call reason, while using one reports
	/// only the type.
	/// </summary>
	void SendGetItemEvent(BonusType bonusType, BonusPackageType packageType, UseBonusCallReason callReason);

	void SendSpecialOfferEvent(ShopType shopType, PopupWindowCallReason callReason);

	void SendExtraTransactionEvent(BonusType bonusType, ShopType shopType);

	void SendOpenEpisodeEvent(int season);

	void SendDailyBonusGift();

	void SendAppTaskGiftEvent();

	void SendExitLevelScreenEvent(List<LevelTarget> targets);

	void SendViewMoveStore();

	void SendLostTargetScreenViewEvent();

	void SendViewAttemptStoreEvent(LivesWindowCallReason callReason);

	/// <summary>
	/// notificationsCount is reported together with the lives window call reason.
	/// </summary>
	void SendRestoreAttemptsNotificationEvent(LivesWindowCallReason callReason, int notificationsCount);

	void SendViewCoinStoreClickEvent();

	void SendViewCoinStoreNeedEvent(TransactionCallReason callReason, TransactionItem item);

	void SendBoastOfVictoryWallPostEvent();

	void SendLevelChampionScreenViewEvent();

	void SendLevelChampionWallPost();

	/// <summary>
	/// A parameterless overload of this method is declared further down.
	/// </summary>
	void SendOpenEpisodeScreenViewEvent(int season);

	void SendInviteScreenView(InviteFriendsCallReason callReason);

	void SendInviteInvitation(InviteFriendsCallReason callReason, int invitesCount);

	void SendAppTaskScreenViewEvent();

	void SendAppTaskInvitationEvent(int invitesCount);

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
	/// lastVersion is an int here, while IApplicationUpdateController exposes its versions as
	/// strings.
	/// </summary>
	void SendUpdateCompletedSystem(ApplicationUpdateCallReason updateCallReason, int lastVersion);

	void SendUpdateLevelsEndedScreenViewEvent();

	void SendUpdateLevelsEndedClickEvent();

	void SendFieldCapturedScreenViewEvent(ClearFieldType clearFieldType);

	/// <summary>
	/// clearPrice is an int reported with the cleared field type.
	/// </summary>
	void SendFieldCapturedPurchasedEvent(ClearFieldType clearFieldType, int clearPrice);

	/// <summary>
	/// singleBonusCount is reported together with the last-target reason.
	/// </summary>
	void SendLastTargetScreenViewEvent(LastTargetReason reason, int singleBonusCount);

	void SendPaidAdScreenViewVideoSkippedEvent();

	void SendOpenEpisodeScreenViewEvent();

	void SendGetItemScreenViewEvent(BonusType bonusType);

	void SendUseItemClickEvent(BonusType bonusType);

	void SendInitGameServicesEvent();

	/// <summary>
	/// isFirstLogin and GPGLoginState travel together, so this one method covers Start, Success and
	/// Fail for both first and later logins; the click variant below takes the same pair.
	/// </summary>
	void SendAutoLoginGameServicesEvent(bool isFirstLogin, GPGLoginState state);

	void SendClickLoginGameServicesEvent(bool isFirstLogin, GPGLoginState state);

	void SendOpenWindowGameServicesEvent();

	void SendAchieveGameServicesEvent();

	void SendAchievemenetsEvent(string achievementName);

	/// <summary>
	/// Takes the aliased Unity Advertisements ShowResult, with an AdsContext rather than the
	/// AdsCallReason that IAdsController.ShowAd uses.
	/// </summary>
	void SendUnityAdsVideoFinishedEvent(AdsContext callReason, ShowResult result);

	void SendUnityAdsLoadingCompletedEvent();

	void SendUnityAdsLoadingFailedEvent();

	void SendUnityAdsLocalhostRedirectEvent();
}
