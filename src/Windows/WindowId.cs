/*
 * Window ids numbered implicitly, from Auth at 0 to ForceUpdate at 42. Blank lines only group
 * members, so adding one mid-list renumbers everything after it, unlike the legacy WindowType,
 * which pins most of its values.
 */
namespace Windows
{
	public enum WindowId
	{
			Auth,
			Exit,
			Settings,
			Language,
			VkGroups,

			Match3Start,
			Match3Win,
			Match3Defeat,
			Match3Paywall,
			CoinsShop,
			Lives,
			NoInternet,
			Match3Exit,
			Match3Mixing,

			NewSeason,

			Match3Moves,
			Ad,
			AskForLives,
			InviteFriends,
			Mail,
			AskForMoves,
			SeasonsList,
			DailyRewards,
			ScratchLottery,

			Match3Tasks,

			FirstTreasure,
			NewTreasure,
			SecretOffer,
			SecretOfferReward,
			Fairytale,
			LivesGift,
			Adventure,
			AceInTheHole,
			NewSeasonOffer,
			DevelopersGift,
			RateApp,

			Bonuses,
			ClearField,

			/// <summary>
			/// Match3PortalDefeat is 38, and the last four follow at 39 to 42.
			/// </summary>
			Match3PortalDefeat,
			PortalWin,
			PortalTutorial,
			Gpg,
			ForceUpdate
	}
}
