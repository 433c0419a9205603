/// <summary>
/// Tells a single cross-promo app screen apart from an offer wall of banners.
/// </summary>
public enum CrossPromoType
{
	CrossPromo,
	OfferWall
}
