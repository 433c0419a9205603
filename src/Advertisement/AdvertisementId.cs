/*
 * Lists ad providers, with None as default, and the screens requesting ads.
 */
namespace Advertisement
{
    public enum AdvertisementId
    {
        None,
        AdMob
    }

    public enum AdvertisementRequester
    {
        MapButton,
        Match3MovesWindow
    }
}
