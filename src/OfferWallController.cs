/*
 * Loads cross-promotion banners for an offer wall. Initialize deletes expired cached images, then
 * runs a coroutine on the view. That coroutine waits two seconds, requests the banner list for
 * this client and language, and picks a subset. Each chosen image is loaded from the disk cache or
 * the network and becomes an inactive sprite in LoadedBanners. Cache entries with a 30-day expiry
 * are saved through PlayerPrefsSaver. IsOfferWallReady tells whether every chosen banner produced
 * a sprite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Zenject;
using CrossPromo;
using Language;
using OfferWallBannerFormat = CrossPromo.CrossPromoBannerFormat;

public class OfferWallController : IInitializable {
    private const int CLIENT_ID = 246;
    /// <summary>
    /// A cache entry expires 30 days after its banner was last loaded, whether from disk or from
    /// the network.
    /// </summary>
    private readonly TimeSpan EXPIRATION_SPAN = new TimeSpan(30, 0, 0, 0);

    private readonly OfferWallLoadingView _view;

    /// <summary>
    /// Holds how many banners CutBanners chose. It stays 0 if the request fails, which keeps
    /// IsOfferWallReady false.
    /// </summary>
    private int _bannersToLoadCount;
    private OfferWallCacheData _cacheData;
    private string _cacheBannerPath;
    private bool _isLoadingStarted;

    public OfferWallController(OfferWallLoadingView view) {
        _view = view;
    }

    public List<OfferWallBannerCompleteInfo> LoadedBanners { get; private set; }
    public CrossPromoClientInfo ClientInfo { get; private set; }

    public void Initialize() {
        LoadedBanners = new List<OfferWallBannerCompleteInfo>();
        _cacheBannerPath = Application.persistentDataPath + "/offerwall/";
        _cacheData = PlayerPrefsSaver.ReadOfferWallCacheData();
        CleanCache();
        // The controller is not a MonoBehaviour, so the view hosts its coroutines. CleanCache runs
        // first, so expired files are gone before loading checks the disk.
        _view.StartCoroutine(LoadOfferWallCoroutine());
    }

    public bool IsOfferWallReady() {
        // LoadedBanners is created in Initialize, so this needs Initialize to have run. One banner
        // that fails to load leaves the count short, and the wall then never becomes ready.
        return _bannersToLoadCount > 0 && _bannersToLoadCount == LoadedBanners.Count;
    }

    private IEnumerator LoadOfferWallCoroutine() {
        // The flag is never cleared, so loading runs at most once per controller.
        if (_isLoadingStarted) {
            yield break;
        }
        _isLoadingStarted = true;
        yield return new WaitForSeconds(2);
        LoadedBanners.Clear();

        StringBuilder builderURL = new StringBuilder();
        builderURL.Append("http://crosspromo.example/v1");
        builderURL.Append("?");
        builderURL.AppendFormat("clientId={0}&", CLIENT_ID);
        builderURL.AppendFormat("targetLocale={0}", LanguageController.GetCurrentLanguageISO());

        List<CrossPromoBannerInfo> banners = null;
        WWW www = new WWW(builderURL.ToString());
        yield return www;
        // On a request error banners stays null and nothing is loaded.
        if (string.IsNullOrEmpty(www.error)) {
            OfferWallServerResponce response = new OfferWallServerResponce(new JsonObject.JSON(www.text));
            banners = response.Banners;
            ClientInfo = response.ClientInfo;
        }

        if (banners != null) {
            List<CrossPromoBannerInfo> bannersToLoad = CutBanners(banners);
            _bannersToLoadCount = bannersToLoad.Count;
            yield return _view.StartCoroutine(PreloadBanners(bannersToLoad));
        }
    }

    private IEnumerator PreloadBanners(List<CrossPromoBannerInfo> bannersToLoad) {
        foreach (CrossPromoBannerInfo banner in bannersToLoad) {
            Texture2D tex = null;
            string cachedPath = GetCachedBannerPath(banner);
            bool isBannerCachedBefore = _cacheData.IsBannerCached(banner);
            bool isBannerExists = File.Exists(cachedPath);
            // The disk copy is used only when the cache data lists the banner and the file exists.
            // Otherwise the image is downloaded.
            if (isBannerCachedBefore && isBannerExists) {
                tex = TryLoadBannerFromDisk(cachedPath, banner);
                yield return new WaitForSeconds(0.5f);
            }
            else {
                WWW www = new WWW(banner.DisplayInfo.remotePath);
                yield return www;
                if (string.IsNullOrEmpty(www.error)) {
                    tex = www.texture;
                }
            }
            if (tex != null) {
                PrepareBannerTexture(tex, banner);
                bool readyToReport = true;
                // Only downloaded images are written to disk. If the write fails, the cache entry
                // is skipped, but the sprite was already added.
                if (!isBannerCachedBefore || !isBannerExists) {
                    readyToReport = TryWriteBannerToDisk(tex, banner, cachedPath);
                }
                if (readyToReport) {
                    // Every load resets the expiry to now plus 30 days, and the cache data is
                    // saved after each banner.
                    _cacheData.ReportBannerLoaded(banner.ID, DateTime.Now + EXPIRATION_SPAN, cachedPath);
                    WriteCacheData();
                }
            }
        }
    }

    private Texture2D TryLoadBannerFromDisk(string cachedPath, CrossPromoBannerInfo banner) {
        Texture2D texture = null;
        try {
            using (FileStream fs = File.OpenRead(cachedPath)) {
                byte[] image = new byte[fs.Length];
                fs.Read(image, 0, image.Length);
                texture = new Texture2D(banner.Format.Width, banner.Format.Height, TextureFormat.RGB24, false);
                // LoadImage resizes the texture to the decoded image.
                texture.LoadImage(image);
            }
        }
        catch (Exception e) {
            // On a read error the exception is logged and the method returns whatever texture
            // existed by then. A null texture makes the caller skip the banner.
            Debug.LogException(e);
        }
        return texture;
    }

    private bool TryWriteBannerToDisk(Texture2D tex, CrossPromoBannerInfo banner, string path) {
        try {
            if (!Directory.Exists(_cacheBannerPath)) {
                Directory.CreateDirectory(_cacheBannerPath);
            }
            // An existing file is kept and still counts as success.
            if (!File.Exists(path)) {
                // Encoded as JPEG at quality 85, matching the .jpg name from GetCachedBannerPath.
                byte[] binary = tex.EncodeToJPG(85);
                using (FileStream fs = new FileStream(path, FileMode.Create)) {
                    fs.Write(binary, 0, binary.Length);
                }
            }
            return true;
        }
        catch (Exception e) {
            Debug.LogException(e);
        }
        return false;
    }

    private void PrepareBannerTexture(Texture2D tex, CrossPromoBannerInfo banner) {
        tk2dSpriteCollectionSize size = tk2dSpriteCollectionSize.PixelsPerMeter(1);
        Rect rect = new Rect(0, 0, tex.width, tex.height);
        // The anchor is the centre, and integer division rounds down: a 511-pixel width gives 255.
        Vector2 anchor = new Vector2(tex.width / 2, tex.height / 2);
        GameObject obj = tk2dSprite.CreateFromTexture(tex, size, rect, anchor);
        obj.SetActive(false);
        obj.name = "offerwall-" + banner.ID;
        tk2dSprite sprite = obj.GetComponent<tk2dSprite>();
        // The sprite and its collection survive scene loads, so LoadedBanners entries stay usable
        // after the scene changes.
        UnityEngine.Object.DontDestroyOnLoad(sprite);
        UnityEngine.Object.DontDestroyOnLoad(sprite.Collection);

        OfferWallBannerCompleteInfo info = new OfferWallBannerCompleteInfo(banner, sprite);
        LoadedBanners.Add(info);
    }

    private string GetCachedBannerPath(CrossPromoBannerInfo info) {
        return _cacheBannerPath + info.ID + ".jpg";
    }

    /// <summary>
    /// Sorts in place by the banner type's own ordering, then keeps the first banners of each size.
    /// Exactly one big banner gives that banner plus up to four small ones. Two or more big banners
    /// give up to three big only. No big banner gives up to four small. Example: 2 big and 6 small
    /// yield the 2 big.
    /// </summary>
    private List<CrossPromoBannerInfo> CutBanners(List<CrossPromoBannerInfo> banners) {
        banners.Sort();
        List<CrossPromoBannerInfo> result = new List<CrossPromoBannerInfo>();
        List<CrossPromoBannerInfo> providedSmallBanners = new List<CrossPromoBannerInfo>();
        List<CrossPromoBannerInfo> providedBigBanners = new List<CrossPromoBannerInfo>();
        SplitBanners(banners, providedSmallBanners, providedBigBanners);
        int smallBannersInResult = Mathf.Min(providedSmallBanners.Count, 4);
        int bigBannersInResult = Mathf.Min(providedBigBanners.Count, 3);

        if (providedBigBanners.Count > 0) {
            if (providedBigBanners.Count == 1) {
                result.Add(providedBigBanners[0]);
                AddBanners(result, smallBannersInResult, providedSmallBanners);
            }
            else {
                AddBanners(result, bigBannersInResult, providedBigBanners);
            }
        }
        else {
            AddBanners(result, smallBannersInResult, providedSmallBanners);
        }
        return result;
    }

    private void AddBanners(List<CrossPromoBannerInfo> result, int maxCount, List<CrossPromoBannerInfo> source) {
        // maxCount must not exceed source.Count, and callers pass counts already capped with
        // Mathf.Min.
        for (int i = 0; i < maxCount; i++) {
            result.Add(source[i]);
        }
    }

    private void SplitBanners(List<CrossPromoBannerInfo> source, List<CrossPromoBannerInfo> small, List<CrossPromoBannerInfo> big) {
        foreach (var banner in source) {
            switch (banner.Format.GetBannerType()) {
                case OfferWallBannerFormat.Size.Big510:
                    big.Add(banner);
                    break;
                case OfferWallBannerFormat.Size.Small250:
                    small.Add(banner);
                    break;
                // Banners of any other size are left out.
                default:
                    continue;
            }
        }
        Debug.Log(string.Format("[OfferWall] Loaded {0} big banners, {1} small baners", big.Count, small.Count));
    }

    private void WriteCacheData() {
        PlayerPrefsSaver.WriteOfferWallCacheData(_cacheData);
    }

    private void CleanCache() {
        List<OfferWallCacheItem> expired = _cacheData.GetExpiredBanners(DateTime.Now);
        // Each expired file is deleted on its own, and a failed delete is logged without stopping
        // the rest.
        foreach (var banner in expired) {
            try {
                File.Delete(banner.Path);
                Debug.Log("delecte cahce");
            }
            catch (Exception e) {
                Debug.LogException(e);
            }
        }
    }
}
