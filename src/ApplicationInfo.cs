/*
 * Exposes build settings and persisted application data through static properties. The constructor
 * stores the injected config and data holder in static fields, so every static getter throws a
 * NullReferenceException until Zenject has constructed an instance. Initialize registers the
 * games-count handler. It also moves an install time saved under a plain PlayerPrefs key into
 * ApplicationData, then deletes that key so the move happens only once.
 */
using UnityEngine;
using Zenject;
using App;

public class ApplicationInfo : IInitializable
{
    private const string INSTALL_TIME_KEY = "install_time";
    
    private static AppConfig _appConfig;
    private static PlayerPrefsDataHolder<ApplicationData> _dataHolder;

    public ApplicationInfo(AppConfig appConfig, PlayerPrefsDataHolder<ApplicationData> dataHolder)
    {
        _appConfig = appConfig;
        _dataHolder = dataHolder;
    }

    public static string BundleVersion => _appConfig.BundleVersion;
    /// <summary>
    /// The level editor is this project run in ApplicationMode.LevelEditor, so its version is the bundle version.
    /// </summary>
    public static string LevelEditorVersion => _appConfig.BundleVersion;
    public static int BundleVersionCode => _appConfig.BundleVersionCode;
    public static int Revision => _appConfig.Revision;
    public static bool IsDeveloperMode => _appConfig.IsDeveloperMode;
    public static string InstallTime => _dataHolder.Data.InstallTime;
    public static int GamesCount => _dataHolder.Data.GamesCount;

    public void Initialize()
    {
        EventSubscriptions.Add<App.EventHandlers.IncreaseGamesCount>();  
        if (PlayerPrefs.HasKey(INSTALL_TIME_KEY))
        {
            _dataHolder.Data.InstallTime = PlayerPrefs.GetString(INSTALL_TIME_KEY);
            _dataHolder.WriteData();
            PlayerPrefs.DeleteKey(INSTALL_TIME_KEY);
        }
    }
}
