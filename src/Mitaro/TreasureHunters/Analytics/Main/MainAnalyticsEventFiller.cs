/*
 * Fills a main analytics event with device, platform, social profile and level data as they stand
 * when Fill is called. AddSocialData caches social data in private fields, and every later fill
 * reads them; events filled before that call carry no profile or friend counts. Initialize adds
 * the subscription for the CacheFriends handler and Dispose removes it, so the two run as a pair.
 * Level fields depend on the current scene. Only the game scene reads scene parameters, and move
 * counts are added only when the params request them.
 */
using System;
using Zenject;
using UnityEngine;
using Mitaro.TreasureHunters.Bonuses;
using Mitaro.TreasureHunters.Coins;
using Mitaro.TreasureHunters.Game;
using Mitaro.TreasureHunters.Game.Generation;
using Mitaro.TreasureHunters.Game.Moves;
using Mitaro.TreasureHunters.Lives;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Social;

namespace Mitaro.TreasureHunters.Analytics.Main {
	public class MainAnalyticsEventFiller : AnalyticsEventFiller<MainAnalyticsEvent, MainAnalyticsEventFillerParams>, IInitializable, IDisposable {
		private readonly IScenesController _scenesController;
		private readonly ISocialController _socialController;
		private readonly SceneParamsRepository _sceneParamsRepository;
		private readonly DiContainer _container;

		/// <summary>
		/// These hold the last profile and friend counts passed to AddSocialData. _profile stays
		/// null until that call, and while it is null Fill skips every user field.
		/// </summary>
		private SocialProfile _profile;
		private int _appFriends;
		private int _invFriends;
		private int _allFriends;

		public MainAnalyticsEventFiller(IScenesController scenesController, ICoinsController coinsController,
		                                IBonusesController bonusesController, ILivesController livesController, ISocialController socialController,
		                                SceneParamsRepository sceneParamsRepository, AnalyticsConfig analyticsConfig, DiContainer container)
			: base(coinsController, livesController, bonusesController, analyticsConfig) {
			
			_scenesController = scenesController;
			_socialController = socialController;
			_sceneParamsRepository = sceneParamsRepository;
			_container = container;
		}

		public void Initialize() {
			EventSubscriptions.Add<EventHandlers.CacheFriends>();
		}

		public void Dispose() {
			EventSubscriptions.Remove<EventHandlers.CacheFriends>();
		}

		public override void Fill(MainAnalyticsEvent @event, MainAnalyticsEventFillerParams @params = null) {
			// The base Fill runs before the assignments below. For any member both of them set,
			// the value assigned here is the one kept.
			base.Fill(@event);
			
			@event.Environment = "production";
			@event.DeviceLanguage = Application.systemLanguage.ToString();
			@event.DeviceManufacturer = SystemInfo.deviceModel;
			@event.DeviceModel = SystemInfo.deviceModel;
			@event.ScreenResolution = string.Format("{0}x{1}", Screen.width, Screen.height);
			// Network state is reduced to a flag: 0 when unreachable, 1 for either carrier or
			// local-area reachability.
			@event.DeviceNetwork = Application.internetReachability == NetworkReachability.NotReachable ? 0 : 1;
			@event.OsName = SystemInfo.operatingSystem;
			@event.LocationStarTotal = UserDataHolder.GetTotalStars();
			@event.AuthPlatform = _socialController.GetCurrentType().GetName();
			@event.OsVersion = Device.OSVersion;
			// The app id is picked by platform. Android gets the Android id; every other platform,
			// including the editor, gets the iOS id.
			@event.App = Application.platform == RuntimePlatform.Android ? _analyticsConfig.AndroidAppId : _analyticsConfig.IOSAppId;

			if (_profile != null) {
				@event.Uid = _profile.Uid;
				@event.UserFriendsApp = _appFriends;
				@event.UserFriendsInvitable = _invFriends;
				@event.UserFriendsTotal = _allFriends;
				@event.UserCityApp = _profile.City;
				@event.UserAgeApp = _profile.Age;
				@event.UserCountryApp = _profile.Country;
				
				// Sex maps to a one-letter code. A value outside these three cases leaves
				// UserGenderApp unchanged.
				switch (_profile.Sex) {
					case Sex.None:
						@event.UserGenderApp = "z";
						break;
					case Sex.Female:
						@event.UserGenderApp = "f";
						break;
					case Sex.Male:
						@event.UserGenderApp = "m";
						break;
				}
			}

			// LevelLabel is set to "z" on every fill, whatever the scene.
			@event.LevelLabel = "z";

			if (_scenesController.CurrentScene == SceneId.Game) {
				if (@params.FillMoves) {
					// TryResolve yields null when nothing is bound. Each move value is set only if
					// its service exists in this container.
					var movesController = _container.TryResolve<IMovesController>();

					if (movesController != null) {
						@event.Value2 = movesController.UsedMoves;	
					}

					var fieldGenerator = _container.TryResolve<FieldGenerator>();
					
					if (fieldGenerator != null) {
						@event.Value4 = fieldGenerator.LevelData.Task.Moves;	
					}
				}
					
				var gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);

				// Normal levels are numbered across seasons of 20; season 2, level 4 gives
				// 2*20+4+1 = 45. Paywall levels use only the season (season 2 gives 3), and
				// metaworld levels use only the level index plus one. Any other type is logged and
				// leaves LocationMode and Level as they were.
				switch (gameParams.LevelType) {
					case LevelType.Normal:
						@event.LocationMode = "default";
						@event.Level = gameParams.Season * 20 + gameParams.Level + 1;
						break;
					case LevelType.PayWall:
						@event.LocationMode = "paywall";
						@event.Level = gameParams.Season + 1;
						break;
					case LevelType.Metaworld:
					case LevelType.MetaworldV2:
						@event.LocationMode = "special";
						@event.Level = gameParams.Level + 1;
						break;
					default:
						Log.Info("No implementation for " + gameParams.LevelType, LogContext.Default);
						break;
				}

				@event.GameCount = ApplicationInfo.GamesCount;
			}
			else if (_scenesController.CurrentScene.IsAnyMetaworld()) {
				@event.LocationMode = "special";
			}
			else {
				@event.LocationMode = "default";
			}

			// MaxLevel uses the same season*20 formula on the highest opened level; season 0,
			// level 7 gives 8. When there is no saved data it stays 0.
			var data = UserDataHolder.GetOpenedLevel();

			if (data != null) {
				@event.MaxLevel = data.OpenedSeason * 20 + data.OpenedLevel + 1;
			}
		}

		/// <summary>
		/// The total is the sum of the in-app and invitable counts, so 3 and 5 give 8. These values
		/// stay until the next call replaces them.
		/// </summary>
		public void AddSocialData(SocialProfile profile, int inAppFriendsCount, int invFriendsCount) {
			_profile = profile;
			_appFriends = inAppFriendsCount;
			_invFriends = invFriendsCount;
			_allFriends = _appFriends + _invFriends;
		}
	}
}
