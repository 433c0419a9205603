// The game's own code, written from its callers: OfferWallController asks which banner images are
// on disk, records each stored image with its expiry, and deletes the files of expired ones.
using System;
using System.Collections.Generic;
using CrossPromo;

/// <summary>
/// The offer wall banner images kept on disk: banner id, file path and expiry date.
/// </summary>
public class OfferWallCacheData
{
    public List<OfferWallCacheItem> Items = new List<OfferWallCacheItem>();

    public bool IsBannerCached(CrossPromoBannerInfo banner)
    {
        return Items.Exists(item => item.ID == banner.ID);
    }

    /// <summary>
    /// A banner stored again replaces its earlier entry.
    /// </summary>
    public void ReportBannerLoaded(int id, DateTime expirationDate, string path)
    {
        Items.RemoveAll(item => item.ID == id);
        Items.Add(new OfferWallCacheItem { ID = id, ExpirationDate = expirationDate, Path = path });
    }

    public List<OfferWallCacheItem> GetExpiredBanners(DateTime now)
    {
        return Items.FindAll(item => item.ExpirationDate < now);
    }
}

public class OfferWallCacheItem
{
    public int ID;
    public DateTime ExpirationDate;
    public string Path;
}
