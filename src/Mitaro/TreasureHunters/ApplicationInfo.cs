/*
 * Gives static access to build settings and stored application data, through statics that the
 * constructor sets. The static properties should be read only after the container has created an
 * instance. Initialize subscribes the games-count handler. It also moves an install time kept
 * under a plain player-prefs key into the data holder and then deletes the key, so the move
 * happens at most once.
 */
using UnityEngine;
using Zenject;
using Mitaro.TreasureHunters.App;
using Mitaro.TreasureHunters.App.EventHandlers;

namespace Mitaro.TreasureHunters {
	public class ApplicationInfo : IInitializable {
		private const string INSTALL_TIME_KEY = "install_time";

		private static AppConfig _appConfig;
		private static PlayerPrefsDataHolder<ApplicationData> _dataHolder;

		public ApplicationInfo(AppConfig appConfig, PlayerPrefsDataHolder<ApplicationData> dataHolder) {
			_appConfig = appConfig;
			_dataHolder = dataHolder;
		}
		
		public static string BundleVersion { get { return _appConfig.BundleVersion; } }

		public static int BundleVersionCode { get { return _appConfig.BundleVersionCode; } }

		public static int Revision { get { return _appConfig.Revision; } }

		public static bool IsDeveloperMode { get { return _appConfig.IsDeveloperMode; } }
		
		public static string InstallTime { get { return _dataHolder.Data.InstallTime; } }

		public static int GamesCount { get { return _dataHolder.Data.GamesCount; } }
		
		public void Initialize() {
			EventSubscriptions.Add<IncreaseGamesCount>();

			if (PlayerPrefs.HasKey(INSTALL_TIME_KEY)) {
				_dataHolder.Data.InstallTime = PlayerPrefs.GetString(INSTALL_TIME_KEY);
				_dataHolder.WriteData();
				PlayerPrefs.DeleteKey(INSTALL_TIME_KEY);
			}
		}
	}
}
