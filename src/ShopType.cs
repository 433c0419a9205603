/// <summary>
/// Twelve shop items valued 0 to 11: four coin packages, then eight offers.
/// </summary>
public enum ShopType
{
	CoinsPackage1,
	CoinsPackage2,
	CoinsPackage3,
	CoinsPackage4,
	OfferNovice,
	OfferAdventurePackage,
	OfferFairytale1,
	OfferFairytale2,
	OfferFairytale3,
	OfferVelvetSeason1,
	OfferVelvetSeason2,
	OfferAceInTheHole
}
