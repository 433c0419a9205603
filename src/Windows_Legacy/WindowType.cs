/*
 * Legacy window kinds with pinned numbers. Implicit values run from Settings at 0 to RateApp at
 * 13, and the explicit values after that leave 14, 15, 18, 20, 23, 31, 34 and 36 unnamed. From
 * ClearField at 38, every value is explicit up to MitaroGift at 62.
 */
namespace Windows_Legacy
{
	public enum WindowType
	{
		Settings,
		Language,
		Auth,
		Bank,
		LevelExit,
		LevelTask,
		LevelDefeat,
		Tutorial,
		NoInternet,
		ConfirmSocial,
		EndMoves,
		Paywall,
		NewSeason,
		RateApp,
		Lives = 16,
		Exit,

		BuyBonus = 19,
		DailyBonus = 21,
		/// <summary>
		/// Follows DailyBonus at 21, so it is 22, and Ad is pinned at 24.
		/// </summary>
		LevelStart,
		Ad = 24,
		RegularOffers,
		LevelWin,
		Mail,
		Champion,
		VkGroup,
		Info,
		LivesGift = 32,
		CrossPromo,
		OfferWall = 35,
		ApplicationUpdate = 37,
		ClearField = 38,

		InviteFriends = 39,
		Request = 40,
		VelvetSeason = 41,
		VideoSkipped = 42,
		GPG = 43,
		ScratchLottery = 44,

		SeasonsList = 45,
		MetaworldTutorial = 46,
		MetaworldWin = 47,
		ValentinesDay = 48,
		NewSeasonOffer = 49,
		MetaworldShop = 50,

		LevelStartMetaworldV2 = 51,
		LevelWinMetaworldV2 = 52,
		LevelDefeatMetaworldV2 = 53,
		MetaworldV2Locked = 54,
		MetaworldV2Message = 55,
		PurchaseFailed = 56,
		PurchasesRestored = 57,
		EasterSpecialOffer = 58,
		IndependenceDayOffer = 59,
		IndependenceDayOfferDiscount = 60,
		DiggerExit = 61,
		MitaroGift = 62,
	}
}
