/// <summary>
/// Tells a single cross-promo app screen apart from an offer wall of banners.
/// </summary>
public enum CrossPromoType
{
	CrossPromo,
	// The analytics name of the single-app screen.
	AppCrossPromo = CrossPromo,
	OfferWall
}
