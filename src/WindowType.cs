/// <summary>
/// Members count up from zero except at explicit jumps to Lives 16, LivesGift 32, OfferWall 35 and
/// ApplicationUpdate 37, leaving 14, 15, 31, 34 and 36 unused; an inserted member shifts later
/// implicit values.
/// </summary>
public enum WindowType
{
	Settings,
	Language,
	Authorization,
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
	Help,
	BuyBonus,
	Quest,
	DailyBonus,

	/// <summary>
	/// Пре-гейм окно
	/// </summary>
	LevelStart,

	Reward,
	Ad,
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
	ClearField,
	InviteFriends,
	Request,
	VelvetSeasonOffer,
	VideoSkipped,
	GPG
}
