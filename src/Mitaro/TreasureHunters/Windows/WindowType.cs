/*
 * Window identifiers with explicit anchors, which leave 14, 15, 18, 20, 23, 31, 34 and 36 unused.
 * The final run climbs from ApplicationUpdate at 37 to EasterSpecialOffer at 58, so members
 * appended at the end take 59 onward without shifting existing values.
 */
namespace Mitaro.TreasureHunters.Windows {
	public enum WindowType {
		Settings, Language, Auth, Bank, LevelExit, LevelTask, LevelDefeat, Tutorial, NoInternet, ConfirmSocial, EndMoves, Paywall, NewSeason, RateApp,
		Lives = 16, Exit,
		BuyBonus = 19,
		DailyBonus = 21, LevelStart,
		Ad = 24, RegularOffers, LevelWin, Mail, Champion, VkGroup, Info,
		LivesGift = 32, CrossPromo,
		OfferWall = 35,
		ApplicationUpdate = 37, ClearField, InviteFriends, Request, VelvetSeason, VideoSkipped, GPG, ScratchLottery, SeasonsList,
		MetaworldTutorial, MetaworldWin, ValentinesDay, NewSeasonOffer, MetaworldShop,
		LevelStartMetaworldV2, LevelWinMetaworldV2, LevelDefeatMetaworldV2, MetaworldV2Locked, MetaworldV2Message,
		PurchaseFailed, PurchasesRestored, EasterSpecialOffer
	}
}
