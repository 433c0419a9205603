/*
 * Fetches cross-promotion banners from a remote service, picks one by weight, caches its image on
 * disk and as a hidden sprite, and opens it in a window on request. Initialize loads the list of
 * banners shown today, deletes images not accessed for over 30 days, and preloads after 3 seconds.
 * ShowCachedBanner succeeds only after a preload has set both cachedBanner and cachedSprite. When
 * the window closes, the cache is cleared and the next banner is preloaded. IDs of shown banners
 * persist in PlayerPrefs for the current day and are filtered out of later fetches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using JsonObject;
using UnityEngine;

public class CrossPromoController : Zenject.IInitializable {
	private const int clientId = 230;
	public const string PromoUrl = "http://crosspromo.example/v1";

	//banner format
	private const string bannerCode = "mobile-popup-portrait-960";

	public const string CROSSPROMO_VERSION = "U.1.0";

	private readonly ISocialController _socialController;
	private readonly IWindowsController _windowsController;
	private readonly IAnalyticsController _analyticsController;
	private readonly CrossPromoAnalyticsController _crossPromoAnalyticsController;

	/// <summary>
	/// A banner is ready to show only when both this and cachedSprite are set.
	/// </summary>
	private JSON cachedBanner;
	private JSON cachedClientInfo;
	private tk2dSprite cachedSprite;
	/// <summary>
	/// Blocks PreloadNext from starting a second load. TryLoadBanner clears it on success and
	/// CleanCache clears it on failure.
	/// </summary>
	private bool isPreloading;
	private const bool _isDebug = false;

	/// <summary>
	/// Set after a BeforeWin show and kept in memory only, because LoadPrefs and SavePrefs do not
	/// store it.
	/// </summary>
	private bool _isNoMoreForWinToday;
	private string _crosspromoLastDay;
	/// <summary>
	/// Banner IDs shown today. FilterBanners drops these from every fetch.
	/// </summary>
	private List<int> _showedBannersToday = new List<int>();

	public CrossPromoController(ISocialController socialController, IWindowsController windowsController, IAnalyticsController analyticsController,
		CrossPromoAnalyticsController crossPromoAnalyticsController) {
		_socialController = socialController;
		_windowsController = windowsController;
		_analyticsController = analyticsController;
		_crossPromoAnalyticsController = crossPromoAnalyticsController;
	}

	public void Initialize() {
		LoadPrefs();
		CheckOldCachedFiles();
		CoroutineExtensions.Execute(PreloadWithDelay());
	}

	private IEnumerator PreloadWithDelay() {
		yield return new WaitForSeconds(3f);
		PreloadNext();
	}


	public bool ShowCachedBanner(Action callback, CrossPromoCallReason reason) {
		if(!UserDataHolder.IsCrossPromoAvailable()) {
			return false;
		}

		// With nothing cached, a load starts and false lets the caller continue without a window.
		if(cachedSprite == null || cachedBanner == null) {
			DebugLog("[CrossPromo]: No cached banners, preload it instead show");
			PreloadNext();
			return false;
		}

		//Check show every time or once per day
		if(reason == CrossPromoCallReason.BeforeWin && _isNoMoreForWinToday)
		{
			return false;
		}

		// The analytics controller is given the client and banner data before the window opens, so
		// the later show and click events refer to this banner.
		_crossPromoAnalyticsController.Initialize(cachedClientInfo, cachedBanner);
		
		_windowsController.OpenWindow(WindowType.CrossPromo,new CrossPromoWindowParams( cachedBanner, cachedSprite, callback));
		_analyticsController.SendCrossPromoScreenViewEvent(cachedBanner.ToString("ProjectSlug"), CrossPromoType.CrossPromo);
		
		// Recorded before SavePrefs so the ID stays excluded after a restart on the same day.
		_showedBannersToday.Add(cachedBanner.ToInt("ID"));

		if(reason == CrossPromoCallReason.BeforeWin) {
			_isNoMoreForWinToday = true;
		}

		SavePrefs();

		if(cachedBanner.ToBoolean("StatsSendShow")) {
			_crossPromoAnalyticsController.SendShowEvent();
		}
		return true;
	}


	/// <summary>
	/// Returns false while a load runs. Otherwise it drops the current banner and sprite and starts
	/// a new fetch, returning true before any result exists.
	/// </summary>
	public bool PreloadNext() {
		if(isPreloading) {
			DebugLog("[CrossPromo Error]: currently loading banners");
			return false;
		}

		CleanCache();
		isPreloading = true;
		CoroutineExtensions.Execute(StartPreloading());
		return true;
	}

	public void CrossPromoWindowClosed(bool isClicked)
	{
		if(isClicked && cachedBanner.ToBoolean("StatsSendShow"))
		{
			_crossPromoAnalyticsController.SendClickEvent();
		}
		
		CleanCache();
		PreloadNext();
	}

	private IEnumerator StartPreloading() {
		// Adds age and gender only when a social profile exists. Sex 2 maps to m, 1 to f, and
		// anything else to z.
		var url = PromoUrl + "?clientId=" + clientId + "&acceptedFormats=" + bannerCode + "&targetLocale="
		          + LanguageController.GetCurrentLanguageISO(); 

		var user = _socialController.GetCurrentSocialProfile();

		if(user != null) {
			url += "&targetAge=" + user.Age;

			var gender = "z";
			if(user.Sex == 2) {
				gender = "m";
			}

			if(user.Sex == 1) {
				gender = "f";
			}

			url += "&targetGender=" + gender;
		}

		var www = new WWW(url);
		yield return www;
		// On failure nothing stays cached until the next PreloadNext call.
		if(www.error != null) {
			DebugLog("[CrossPromo Error]: URL Loading error: " + url);
			DebugLog("Error: " + www.error);

			CleanCache();
			yield break;
		}

		var json = new JSON(www.text);
		var rawBanners = json.ToArray<JSON>("Banners");

		var banners = FilterBanners(rawBanners);

		cachedClientInfo = json.ToJSON("ClientInfo");

		// Tries weighted picks one at a time and removes each banner whose image fails, until a
		// sprite exists or no candidates remain.
		while(cachedSprite == null && banners.Count != 0) {
			cachedBanner = ChooseBanner(banners);
			yield return CoroutineExtensions.Execute(TryLoadBanner());
			if(cachedSprite == null) {
				banners.Remove(cachedBanner);
			}
		}

		// The list is empty only when no banner passed the filter or every image load failed.
		if(banners.Count == 0) {
			DebugLog("[CrossPromo]: No more crosspromo today");
			CleanCache();
		}
	}

	private IEnumerator TryLoadBanner(Action<JSON> AfterLoadCallback = null) {
		var cdnPath = cachedClientInfo.ToString("CDNBaseUrl");
		var bannerPath = cachedBanner.ToJSON("DisplayInfo").ToString("path");
		var bannerUrl = "http:" + cdnPath + bannerPath;

		// Flattens the path into one file name in the crosspromo folder, so /img/a.jpg becomes
		// -img-a.jpg.
		bannerPath = bannerPath.Replace('/', '-');
		var bannerFullPath = Application.persistentDataPath + "/crosspromo/" + bannerPath;
		Texture2D tmptex = null;

		// Resolves the file path and requires it to stay under the cache folder. Otherwise the
		// load stops with no sprite set.
		if(!IsInsideFolder(bannerFullPath, Application.persistentDataPath + "/crosspromo")) {
			CleanCache();
			DebugLog("[CrossPromo Error]: Invalid crosspromo image path");
			yield break;
		}

		if(!Directory.Exists(Application.persistentDataPath + "/crosspromo"))
			Directory.CreateDirectory(Application.persistentDataPath + "/crosspromo");
		
		// Reuses the disk copy if one exists. The texture is first sized from the banner Format,
		// and LoadImage then resizes it to the stored image.
		if(File.Exists(bannerFullPath)) {
			byte[] img;
			using(var file = new FileStream(bannerFullPath, FileMode.Open)) {
				img = new byte[file.Length];
				file.Read(img, 0, (int)file.Length);
			}

			tmptex = new Texture2D(cachedBanner.ToJSON("Format").ToInt("Width"), cachedBanner.ToJSON("Format").ToInt("Height"), TextureFormat.RGB24, false);
			tmptex.LoadImage(img);
		} else {
			var www = new WWW(bannerUrl);
			yield return www;

			if(www.error != null) {
				CleanCache();
				DebugLog("[CrossPromo Error]: Error loading crosspromo image");
				yield break;
			}

			// A downloaded image is re-encoded as JPEG at quality 85 before it is written, so
			// later reads load that JPEG.
			var bytes = www.texture.EncodeToJPG(85);
			using(var file = new FileStream(bannerFullPath, FileMode.Create)) {
				file.Write(bytes, 0, bytes.Length);
			}

			tmptex = www.texture;
		}

		DebugLog("[CrossPromo]: Preloading complete");

		// The sprite pivot is the image center. The renderer stays off so the sprite is hidden
		// until the window uses it, and both objects persist across scene loads.
		cachedSprite = tk2dSprite.CreateFromTexture(tmptex, new tk2dSpriteCollectionSize(),
			new Rect(0f, 0f, tmptex.width, tmptex.height),
			new Vector2(tmptex.width / 2, tmptex.height / 2)).GetComponent<tk2dSprite>();
		cachedSprite.GetComponent<MeshRenderer>().enabled = false;

		UnityEngine.Object.DontDestroyOnLoad(cachedSprite.gameObject);
		UnityEngine.Object.DontDestroyOnLoad(cachedSprite.Collection.gameObject);

		isPreloading = false;

		if(AfterLoadCallback != null)
			AfterLoadCallback(cachedBanner);
	}

	/// <summary>
	/// A separator is appended to the folder so a sibling such as crosspromo2 fails the prefix
	/// test. Any exception from GetFullPath gives false.
	/// </summary>
	private static bool IsInsideFolder(string path, string folder) {
		try {
			var fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
			                 + Path.DirectorySeparatorChar;
			var fullPath = Path.GetFullPath(path);
			return fullPath.StartsWith(fullFolder, StringComparison.Ordinal);
		} catch(Exception) {
			return false;
		}
	}

	private void CheckOldCachedFiles() {
		try {
			var cachedFolder = Application.persistentDataPath + "/crosspromo/";
			if(!Directory.Exists(cachedFolder))
				Directory.CreateDirectory(cachedFolder);
			var allCached = Directory.GetFiles(cachedFolder);

			for(int i = 0; i < allCached.Length; i++) {
				var fileInfo = new FileInfo(allCached[i]);
				// Deletes files whose last access is more than 30 days ago. Errors are logged and
				// end the sweep.
				if((DateTime.Now - fileInfo.LastAccessTime).TotalDays > 30) {
					File.Delete(allCached[i]);
				}
			}
		} catch(System.Exception ex) {
			Debug.Log("[CrossPromo]: CheckOldCachedFiles " + ex.Message);
		}
	}

	/// <summary>
	/// Destroys the sprite and its collection after 0.5 s. The banner is cleared only when a sprite
	/// existed.
	/// </summary>
	private void CleanCache() {
		if(cachedSprite != null) {
			UnityEngine.Object.Destroy(cachedSprite.Collection.gameObject, 0.5f);
			UnityEngine.Object.Destroy(cachedSprite.gameObject, 0.5f);
			cachedSprite = null;
			cachedBanner = null;
		}

		isPreloading = false;
	}

	/// <summary>
	/// Weights 1 and 3 sum to 4. For a roll of 2.5, subtracting 1 leaves 1.5 and subtracting 3
	/// leaves -1.5, so the second banner is picked. The final return covers rounding left above
	/// zero.
	/// </summary>
	private JSON ChooseBanner(List<JSON> banners) {
		var weights = new float[banners.Count];
		var sumWeights = 0f;
		for(int i = 0; i < banners.Count; i++) {
			weights[i] = banners[i].ToFloat("Weight");
			sumWeights += weights[i];
		}

		var randomized = UnityEngine.Random.Range(0f, sumWeights);
		for(int i = 0; i < weights.Length; i++) {
			randomized -= weights[i];
			if(randomized <= 0) {
				return banners[i];
			}
		}

		return banners[banners.Count - 1];
	}

	/// <summary>
	/// Keeps banners whose Format code matches the popup format and whose ID was not shown today.
	/// </summary>
	private List<JSON> FilterBanners(JSON[] banners) {
		var filtered = new List<JSON>();

		for(int i = 0; i < banners.Length; i++) {
			if(banners[i].ToJSON("Format").ToString("Code") == bannerCode && !_showedBannersToday.Contains(banners[i].ToInt("ID")))
				filtered.Add(banners[i]);
		}

		return filtered;
	}

	private void LoadPrefs() {
		// Compares the stored short date string with today. A new day starts with an empty shown
		// list, and the default is today with an empty list.
		_crosspromoLastDay = PlayerPrefs.GetString("CrossPromoLastDay", DateTime.Today.ToString("d"));
		if(DateTime.Parse(_crosspromoLastDay).Equals(DateTime.Today)) {
			var tempJson = PlayerPrefs.GetString ("ShowedBannersToday", "{\"list\": []}");
			var js = new JSON(tempJson);
			_showedBannersToday = new List<int>(js.ToArray<int>("list"));

			DebugLog("[CrossPromo]: Loaded banners today: " + js.serialized);
		} else {
			_showedBannersToday = new List<int>();
			DebugLog("[CrossPromo]: Refresh days");
		}
	}

	/// <summary>
	/// Stores today's date and the list as {"list": [...]}, the form LoadPrefs reads.
	/// </summary>
	private void SavePrefs() {
		PlayerPrefs.SetString("CrossPromoLastDay", DateTime.Today.ToString("d"));
		var dict = new Dictionary<string, object>();
		dict.Add("list", _showedBannersToday);
		var tmp = new JSON();
		tmp.fields = dict;
		PlayerPrefs.SetString("ShowedBannersToday", tmp.serialized);
	}

	private void ResetPrefs() {
		PlayerPrefs.SetString("CrossPromoLastDay", DateTime.Today.ToString("d"));
		PlayerPrefs.SetString("ShowedBannersToday", "{\"list\": []}");
	}

	private void DebugLog(object msg) {
	}
}
