/*
 * Purchasable products, numbered in order from 0. Coins11 to Coins14 come last, at 21 to 24, so
 * inserting a member shifts every value after it.
 */
namespace Purchasing.Products
{
	public enum ProductId
	{
			Coins1,
			Coins2,
			Coins3,
			Coins4,
			FirstTreasure,
			NewTreasure,
			SecretOffer,
			Adventure,
			Fairytale1,
			Fairytale2,
			Fairytale3,
			VelvetSeason1,
			VelvetSeason2,
			AceInTheHole,
			SkipPortalLevel,
			ValentinesDay,
			NewSeasonOffer,
			MetaworldV2Booster,
			EasterSpecialOffer1,
			EasterSpecialOffer2,
			IndependenceDayOffer,
			Coins11,
			Coins12,
			Coins13,
			Coins14
	}
}
