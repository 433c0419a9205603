// The game's own code, written from its caller: OfferWallController parses the cross-promotion
// server's reply with it and reads the banner list and the client block.
using System.Collections.Generic;
using CrossPromo;
using JsonObject;

/// <summary>
/// The offer wall reply: a "ClientInfo" object and a "Banners" array. Banner image paths are
/// completed with the client's CDN base url.
/// </summary>
public class OfferWallServerResponce
{
    public readonly CrossPromoClientInfo ClientInfo;
    public readonly List<CrossPromoBannerInfo> Banners = new List<CrossPromoBannerInfo>();

    public OfferWallServerResponce(JSON json)
    {
        ClientInfo = new CrossPromoClientInfo(json.ToJSON("ClientInfo"));
        foreach (JSON banner in json.ToArray<JSON>("Banners") ?? new JSON[0])
        {
            Banners.Add(new CrossPromoBannerInfo(banner, ClientInfo.CDNBaseUrl));
        }
    }
}
