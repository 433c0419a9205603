// The game's own code, written from its callers: OfferWallController makes one per loaded banner
// (LoadedBanners); OfferWallBanner.Init reads Sprite and BannerInfo.
using CrossPromo;

/// <summary>
/// A cross-promotion banner of the offer wall together with the sprite made from its image.
/// </summary>
public class OfferWallBannerCompleteInfo
{
    public readonly CrossPromoBannerInfo BannerInfo;
    public readonly tk2dSprite Sprite;

    public OfferWallBannerCompleteInfo(CrossPromoBannerInfo bannerInfo, tk2dSprite sprite)
    {
        BannerInfo = bannerInfo;
        Sprite = sprite;
    }

    public int ID
    {
        get { return BannerInfo.ID; }
    }
}
