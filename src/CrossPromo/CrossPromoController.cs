/*
 * Fetches a weighted list of cross-promotion banners from a remote server and picks one the player
 * has not seen today. It then reads that banner's image from a disk cache or downloads it, and
 * keeps it ready as a hidden sprite. ShowCachedBanner opens the window with that sprite and
 * records the banner ID in PlayerPrefs. CrossPromoWindowClosed discards the banner and starts
 * loading the next one. The isPreloading flag stops loads from overlapping, and CleanCache
 * destroys the sprite and resets that flag.
 */
using Analytics;
using Analytics.Main;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Windows;
using Zenject;
using JsonObject;
using Language;
using Social;
using Windows.CrossPromo;
using Appmetrica;

namespace CrossPromo
{
  public class CrossPromoController : IInitializable
  {
    /// <summary>
    /// Sent as clientId in every banner list request.
    /// </summary>
    private const int clientId = 230;
    public const string PromoUrl = "http://crosspromo.example/v1";
    public const string CROSSPROMO_VERSION = "U.1.0";

    /// <summary>
    /// Used twice: as the only format requested from the server and as the only format
    /// FilterBanners keeps.
    /// </summary>
    private const string bannerCode = "mobile-popup-portrait-960";

    private readonly ISocialController _socialController;
    private readonly IWindowsController _windowsController;
    private readonly IMainAnalyticsController _mainAnalyticsController;
    private readonly CrossPromoAnalyticsController _crossPromoAnalyticsController;

    /// <summary>
    /// cachedBanner and cachedSprite together make up the ready banner, and ShowCachedBanner
    /// refuses to show anything unless both are set.
    /// </summary>
    private JSON cachedBanner;
    private JSON cachedClientInfo;
    private tk2dSprite cachedSprite;
    /// <summary>
    /// Set by PreloadNext and cleared by CleanCache or at the end of TryLoadBanner. While it is
    /// true, PreloadNext starts nothing.
    /// </summary>
    private bool isPreloading;
    /// <summary>
    /// Not saved to PlayerPrefs, so after a restart an exit-context banner can be shown again.
    /// </summary>
    private bool _isNoMoreForWinToday;
    /// <summary>
    /// IDs of the banners shown on the current day; LoadPrefs replaces this list from PlayerPrefs
    /// at startup.
    /// </summary>
    private List<int> _showedBannersToday = new List<int>();

    public CrossPromoController(ISocialController socialController, IWindowsController windowsController, IMainAnalyticsController mainAnalyticsController, CrossPromoAnalyticsController crossPromoAnalyticsController)
    {
      _socialController = socialController;
      _windowsController = windowsController;
      _mainAnalyticsController = mainAnalyticsController;
      _crossPromoAnalyticsController = crossPromoAnalyticsController;
    }

    /// <summary>
    /// Because this is const false, DebugLog prints nothing.
    /// </summary>
    private const bool _isDebug = false;
    private string _crosspromoLastDay;

    /// <summary>
    /// Prefs load first so the shown-today list is ready before any banner list is filtered, and
    /// the first load waits three seconds.
    /// </summary>
    public void Initialize()
    {
      LoadPrefs();
      CheckOldCachedFiles();
      PreloadWithDelay().Execute();
    }

    private IEnumerator PreloadWithDelay()
    {
      yield return new WaitForSeconds(3);
      PreloadNext();
    }

    public bool ShowCachedBanner(Action callback, CrossPromoContext reason)
    {
      if (!UserDataHolder.IsCrossPromoAvailable())
        return false;

      // A missing banner starts a new load instead, so a later call can succeed.
      if (cachedSprite == null || cachedBanner == null)
      {
        DebugLog("[CrossPromo]: No cached banners, preload it instead show");
        PreloadNext();
        return false;
      }

      // After one exit-context show, every later exit-context call returns false until the app
      // restarts.
      if (reason == CrossPromoContext.ExitType && _isNoMoreForWinToday)
        return false;

      _crossPromoAnalyticsController.Initialize(cachedClientInfo, cachedBanner);
      _windowsController.OpenWindow(WindowType.CrossPromo, new CrossPromoWindowParams(cachedBanner, cachedSprite, callback));
      _mainAnalyticsController.SendCrossPromoScreenViewEvent(cachedBanner.ToString("ProjectSlug"), CrossPromoType.CrossPromo, 0);

      // The ID is recorded before SavePrefs, which keeps this banner out of FilterBanners for the
      // rest of the day, across restarts too.
      _showedBannersToday.Add(cachedBanner.ToInt("ID"));

      if (reason == CrossPromoContext.ExitType)
      {
        _isNoMoreForWinToday = true;
      }

      SavePrefs();

      if (cachedBanner.ToBoolean("StatsSendShow"))
        _crossPromoAnalyticsController.SendShowEvent();

      return true;
    }

    /// <summary>
    /// Returns false only when a load is already running; otherwise the current banner is discarded
    /// before the new load starts.
    /// </summary>
    public bool PreloadNext()
    {
      if (isPreloading)
      {
        DebugLog("[CrossPromo Error]: currently loading banners");
        return false;
      }

      CleanCache();
      isPreloading = true;
      StartPreloading().Execute();
      return true;
    }

    /// <summary>
    /// cachedBanner is read only when isClicked is true, so it must still be set in that case.
    /// </summary>
    public void CrossPromoWindowClosed(bool isClicked)
    {
      if (isClicked && cachedBanner.ToBoolean("StatsSendShow"))
        _crossPromoAnalyticsController.SendClickEvent();

      CleanCache();
      PreloadNext();
    }

    private IEnumerator StartPreloading()
    {
      // The query holds client id, format and locale; age and gender are added only when a profile
      // exists.
      // The environment variable CROSSPROMO_SERVER_URL, when set, points the banner list at another server.
      var url = (Environment.GetEnvironmentVariable("CROSSPROMO_SERVER_URL") ?? PromoUrl) + "?clientId=" + clientId + "&acceptedFormats=" + bannerCode + "&targetLocale=" + LanguageController.GetCurrentLanguageISO();

      var user = _socialController.GetCurrentSocialProfile();
      if (user != null)
      {
        url += "&targetAge=" + user.Age;

        // Sex 2 maps to m, 1 maps to f, and any other value maps to z.
        string sex = "z";
        if (user.Sex == 2) sex = "m";
        if (user.Sex == 1) sex = "f";
        url += "&targetGender=" + sex;
      }

      var www = new WWW(url);
      yield return www;

      // CleanCache also resets isPreloading, so a later PreloadNext can retry.
      if (www.error != null)
      {
        DebugLog("[CrossPromo Error]: URL Loading error: " + url);
        DebugLog("Error: " + www.error);
        CleanCache();
        yield break;
      }

      var json = TryGetJson(www);

      if (json != null)
      {
        var banners = json.ToArray<JSON>("Banners");

        var bannerList = FilterBanners(banners);

        // Set before the loop because TryLoadBanner reads CDNBaseUrl from it.
        cachedClientInfo = json.ToJSON("ClientInfo");
        // Each pass picks a weighted random banner and tries to load its image. A banner that
        // yields no sprite is dropped, so three candidates mean at most three loads.
        while (cachedSprite == null && bannerList.Count != 0)
        {
          cachedBanner = ChooseBanner(bannerList);
          yield return TryLoadBanner().Execute();

          if (cachedSprite == null)
            bannerList.Remove(cachedBanner);
        }

        // An empty list here means every banner was filtered out or failed to load; a loaded
        // banner always leaves the list non-empty.
        if (bannerList.Count == 0)
        {
          DebugLog("[CrossPromo]: No more crosspromo today");
          CleanCache();
        }
      }
      else
      {
        CleanCache();
      }
    }

    /// <summary>
    /// Malformed text is reported along with the raw response and gives null, which the caller
    /// treats as no banners.
    /// </summary>
    private JSON TryGetJson(WWW www)
    {
      try
      {
        return new JSON(www.text);
      }
      catch (Exception)
      {
        AppmetricaLogsManager.SendError("Cross promo parsing", www.text);
        return null;
      }
    }

    private IEnumerator TryLoadBanner(Action<JSON> AfterLoadCallback = null)
    {
      var cdnPath = cachedClientInfo.ToString("CDNBaseUrl");
      var bannerPath = cachedBanner.ToJSON("DisplayInfo").ToString("path");
      var bannerUrl = "http:" + cdnPath + bannerPath;
      // Separators become dashes so the path turns into one file name: img/a.jpg becomes
      // img-a.jpg.
      bannerPath = bannerPath.Replace('/', '-').Replace('\\', '-');
      var bannerFullPath = Application.persistentDataPath + "/crosspromo/" + bannerPath;
      // A flattened name such as .. resolves outside the cache folder, and then the image is
      // neither read from nor written to disk.
      var isCachePathInFolder = IsInsideFolder(bannerFullPath, Application.persistentDataPath + "/crosspromo");

      Texture2D tmptex = null;

      // A failed creation is ignored; the file check then finds nothing and the image comes from
      // the network.
      if (!Directory.Exists(Application.persistentDataPath + "/crosspromo"))
      {
        try
        {
          Directory.CreateDirectory(Application.persistentDataPath + "/crosspromo");
        }
        catch (Exception)
        {
        }
      }

      var isFileExists = false;
      // If reading fails after the file was found, isFileExists stays true, so no download follows
      // and the banner is left without a sprite.
      try
      {
        isFileExists = isCachePathInFolder && File.Exists(bannerFullPath);
        if (isFileExists)
        {
          byte[] bytes;
          using (var fsr = new FileStream(bannerFullPath, FileMode.Open))
          {
            bytes = new byte[fsr.Length];
            fsr.Read(bytes, 0, (int)fsr.Length);
          }

          // The starting size comes from the Format entry, but LoadImage resizes the texture to
          // match the decoded image.
          tmptex = new Texture2D(cachedBanner.ToJSON("Format").ToInt("Width"), cachedBanner.ToJSON("Format").ToInt("Height"), TextureFormat.RGB24,
            false);
          tmptex.LoadImage(bytes);
        }
      }
      catch (Exception)
      {
      }

      if (!isFileExists)
      {
        var www = new WWW(bannerUrl);
        yield return www;

        // A failed download makes no sprite, so StartPreloading drops this banner and tries
        // another.
        if (www.error != null)
        {
          CleanCache();
          DebugLog("[CrossPromo Error]: Error loading crosspromo image");
          yield break;
        }

        if (isCachePathInFolder)
        {
          try
          {
            // The cached copy is re-encoded as JPEG at quality 85, so later reads load that copy
            // rather than the downloaded bytes.
            var bytes = www.texture.EncodeToJPG(85);
            using (var fs = new FileStream(bannerFullPath, FileMode.Create))
            {
              fs.Write(bytes, 0, bytes.Length);
            }
          }
          catch (Exception)
          {
            //Do nothing: application does not have storage permissions
          }
        }

        tmptex = www.texture;
      }

      DebugLog("[CrossPromo]: Preloading complete");

      if (tmptex != null)
      {
        // The pivot sits at the texture's center using integer division: an odd width of 961 gives
        // an x pivot of 480.
        cachedSprite = tk2dSprite.CreateFromTexture(tmptex, new tk2dSpriteCollectionSize(),
          new Rect(0, 0, tmptex.width, tmptex.height), new Vector2(tmptex.width / 2, tmptex.height / 2)).GetComponent<tk2dSprite>();

        // The sprite stays hidden and, together with its collection, survives scene loads until
        // CleanCache destroys both.
        cachedSprite.GetComponent<MeshRenderer>().enabled = false;
        GameObject.DontDestroyOnLoad(cachedSprite.gameObject);
        GameObject.DontDestroyOnLoad(cachedSprite.Collection.gameObject);
      }

      // Cleared even when no texture was made, so a failed image does not block later loads.
      isPreloading = false;

      if (AfterLoadCallback != null)
        AfterLoadCallback(cachedBanner);
    }

    /// <summary>
    /// The appended separator stops a sibling folder such as crosspromo2 from matching the
    /// crosspromo prefix, and any path error counts as outside.
    /// </summary>
    private static bool IsInsideFolder(string path, string folder)
    {
      try
      {
        var fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.Ordinal);
      }
      catch (Exception)
      {
        return false;
      }
    }

    private void CheckOldCachedFiles()
    {
      try
      {
        var path = Application.persistentDataPath + "/crosspromo/";
        if (!Directory.Exists(path))
          Directory.CreateDirectory(path);

        var filenames = Directory.GetFiles(path);
        for (var i = 0; i < filenames.Length; i++)
        {
          var finfo = new FileInfo(filenames[i]);
          // Files not accessed for over 30 days are deleted; an I/O error stops the scan and is
          // only logged.
          if ((DateTime.Now - finfo.LastAccessTime).TotalDays > 30)
            File.Delete(filenames[i]);
        }
      }
      catch (Exception e)
      {
        Log.Info("[CrossPromo]: CheckOldCachedFiles " + e.Message);
      }
    }

    /// <summary>
    /// Destruction waits half a second. cachedBanner is cleared only when a sprite existed, while
    /// isPreloading is reset every time.
    /// </summary>
    private void CleanCache()
    {
      if (cachedSprite != null)
      {
        UnityEngine.Object.Destroy(cachedSprite.Collection.gameObject, 0.5f);
        UnityEngine.Object.Destroy(cachedSprite.gameObject, 0.5f);
        cachedSprite = null;
        cachedBanner = null;
      }

      isPreloading = false;
    }

    private JSON ChooseBanner(List<JSON> banners)
    {
      var weights = new float[banners.Count];
      var totalSum = 0f;

      for (var i = 0; i < banners.Count; i++)
      {
        weights[i] = banners[i].ToFloat("Weight");
        totalSum += weights[i];
      }

      // Example: weights 1 and 3 give a total of 4. A draw of 2.5 minus 1 leaves 1.5, and minus 3
      // goes below zero, so the second banner wins.
      var rndWeight = UnityEngine.Random.Range(0, totalSum);

      for (var i = 0; i < weights.Length; i++)
      {
        rndWeight -= weights[i];

        if (rndWeight <= 0)
          return banners[i];
      }

      // Reached when the draw stays above zero after every subtraction, for instance through float
      // rounding. Callers pass a non-empty list, since an empty one would give index -1 here.
      return banners[banners.Count - 1];
    }

    /// <summary>
    /// Keeps the banners in the requested format whose IDs were not shown today, in their original
    /// order.
    /// </summary>
    private List<JSON> FilterBanners(JSON[] banners)
    {
      var list = new List<JSON>();
      for (var i = 0; i < banners.Length; i++)
      {
        var format = banners[i].ToJSON("Format");
        if (format.ToString("Code") == bannerCode && !_showedBannersToday.Contains(banners[i].ToInt("ID")))
          list.Add(banners[i]);
      }

      return list;
    }

    private void LoadPrefs()
    {
      // A missing date defaults to today, so a first run reads the default empty list. The date is
      // written and parsed in the current culture's short format.
      _crosspromoLastDay = PlayerPrefs.GetString("CrossPromoLastDay", DateTime.Today.ToString("d"));
      if (DateTime.Parse(_crosspromoLastDay).Equals(DateTime.Today))
      {
        var showedBannersTodayString = PlayerPrefs.GetString("ShowedBannersToday", "{\"list\": []}");
        var showedBannersToday = new JSON(showedBannersTodayString);
        _showedBannersToday = new List<int>(showedBannersToday.ToArray<int>("list"));
        DebugLog("[CrossPromo]: Loaded banners today: " + showedBannersToday.serialized);
      }
      else
      {
        _showedBannersToday = new List<int>();
        DebugLog("[CrossPromo]: Refresh days");
      }
    }

    /// <summary>
    /// Writes today's date and the list in the shape {"list": [...]}, which is what LoadPrefs reads
    /// back.
    /// </summary>
    private void SavePrefs()
    {
      PlayerPrefs.SetString("CrossPromoLastDay", DateTime.Today.ToString("d"));
      var fields = new Dictionary<string, object>();
      fields.Add("list", _showedBannersToday);

      var list = new JSON();
      list.fields = fields;

      PlayerPrefs.SetString("ShowedBannersToday", list.serialized);
    }

    /// <summary>
    /// Stores the same empty-list text that LoadPrefs uses as its default.
    /// </summary>
    private void ResetPrefs()
    {
      PlayerPrefs.SetString("CrossPromoLastDay", DateTime.Today.ToString("d"));
      PlayerPrefs.SetString("ShowedBannersToday", "{\"list\": []}");
    }

    private void DebugLog(object msg)
    {
      if (_isDebug)
        Debug.Log(msg);
    }
  }
}
