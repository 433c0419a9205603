/*
 * Populates a MainAnalyticsEvent with the device, platform, social and level context that holds
 * when Fill is called. The base filler runs first. This class then sets the device and OS fields
 * from Unity's Application, SystemInfo and Screen, and adds level details taken from the current
 * scene's parameters. Social data arrives separately: AddSocialData caches a profile and friend
 * counts, and each later Fill copies them into the event until they are replaced. Initialize and
 * Dispose register and unregister the CacheFriends event handler.
 */
using System;
using Bonuses;
using Coins;
using Game;
using Game.Generation;
using Game.Moves;
using Lives;
using Scenes;
using Social;
using UnityEngine;
using Zenject;
using Currency;
using Mitaro.TreasureHunters;

namespace Analytics.Main
{
	public class MainAnalyticsEventFiller : AnalyticsEventFiller<MainAnalyticsEvent, MainAnalyticsEventFillerParams>, 
		IInitializable, IDisposable
	{
		private readonly IScenesController _scenesController;
		private readonly ISocialController _socialController;
		private readonly SceneParamsHolder _sceneParamsHolder;
		private readonly DiContainer _container;
		/// <summary>
		/// This is null until AddSocialData runs. While it is null, Fill leaves every user and
		/// friend field at its current value.
		/// </summary>
		private SocialProfile _profile;
		private int _appFriends;
		private int _invFriends;
		private int _allFriends;


		public MainAnalyticsEventFiller(IScenesController scenesController, ICoinsController coinsController,
			IBonusesController bonusesController, ILivesController livesController, ISocialController socialController,
			SceneParamsHolder sceneParamsHolder, AnalyticsConfig analyticsConfig, DiContainer container,
			LivesConverterForAnalytics livesConverterForAnalytics)
			: base(coinsController, livesController, bonusesController, analyticsConfig, livesConverterForAnalytics)
		{
			_scenesController = scenesController;
			_socialController = socialController;
			_sceneParamsHolder = sceneParamsHolder;
			_container = container;
		}

		public void Initialize()
		{
			EventSubscriptions.Add<EventHandlers.CacheFriends>();
		}

		public void Dispose()
		{
			EventSubscriptions.Remove<EventHandlers.CacheFriends>();
		}

		public override void Fill(MainAnalyticsEvent @event, MainAnalyticsEventFillerParams @params = null)
		{
			// base.Fill receives no params, so only this override looks at FillMoves.
			base.Fill(@event);
			
			@event.Environment = "production";
			@event.DeviceLanguage = Application.systemLanguage.ToString();
			@event.DeviceManufacturer = SystemInfo.deviceModel;
			@event.DeviceModel = SystemInfo.deviceModel;
			@event.ScreenResolution = $"{Screen.width}x{Screen.height}";
			// Any reachability other than NotReachable, whether carrier data or a local network,
			// is recorded as 1.
			@event.DeviceNetwork = Application.internetReachability == NetworkReachability.NotReachable ? 0 : 1;
			@event.OsName = SystemInfo.operatingSystem;
			@event.LocationStarTotal = UserDataHolder.GetTotalStars();
			@event.AuthPlatform = _socialController.GetCurrentType().GetName();
			@event.OsVersion = Device.OSVersion;
			// Every platform other than Android, the editor included, gets the iOS app id.
			@event.App = Application.platform == RuntimePlatform.Android 
				? _analyticsConfig.AndroidAppId
				: _analyticsConfig.IOSAppId;
			@event.InstallTime = ApplicationInfo.InstallTime;


			if (_profile != null)
			{
				@event.Uid = _profile.Uid;
				@event.UserFriendsApp = _appFriends;
				@event.UserFriendsInvitable = _invFriends;
				@event.UserFriendsTotal = _allFriends;
				@event.UserCityApp = _profile.City;
				@event.UserAgeApp = _profile.Age;
				@event.UserCountryApp = _profile.Country;

				// Sex codes 0, 1 and 2 map to "z", "f" and "m". Any other code leaves
				// UserGenderApp as it was.
				switch (_profile.Sex)
				{
					case 0:
						@event.UserGenderApp = "z";
						break;
					case 1:
						@event.UserGenderApp = "f";
						break;
					case 2:
						@event.UserGenderApp = "m";
						break;
				}

			}

			@event.LevelLabel = "z";
			
			if (_scenesController.CurrentScene == SceneId.Game)
			{
				// Move counts are read only on request. Each service is resolved with TryResolve,
				// so when a scene lacks the moves controller or the field generator, Value2 or
				// Value4 is simply left unset.
				if (@params != null && @params.FillMoves)
				{
					var movesController = _container.TryResolve<IMovesController>();
					if (movesController != null)
					{
						@event.Value2 = movesController.UsedMoves;
					}

					var fieldGenerator = _container.TryResolve<FieldGenerator>();
					if (fieldGenerator != null)
					{
						@event.Value4 = fieldGenerator.LevelData.Task.Moves;
					}
				}
				
				var gameParams = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);

				// Level is a 1-based global number. For a normal level it is season ×
				// MAX_LEVEL_IN_SEASON + zero-based level + 1, so season 2, level 4 gives 2 ×
				// MAX_LEVEL_IN_SEASON + 5. A paywall uses the season alone (season 2 gives 3), and
				// metaworld levels use the level alone (level 4 gives 5). An unknown type is
				// logged and leaves LocationMode and Level unset.
				switch (gameParams.LevelType)
				{
					case LevelType.Normal:
						@event.LocationMode = "default";
						@event.Level = (gameParams.Season * Constants.MAX_LEVEL_IN_SEASON) + gameParams.Level + 1;
						break;
					case LevelType.PayWall:
						@event.LocationMode = "paywall";
						@event.Level = (gameParams.Season) + 1;
						break;
					case LevelType.Metaworld:
					case LevelType.MetaworldV2:
						@event.LocationMode = "special";
						@event.Level = (gameParams.Level) + 1;
                        break;
					default:
						Log.Info("No implementation for " + gameParams.LevelType, LogContext.Default);
						break;
				}

				@event.GameCount = ApplicationInfo.GamesCount;
			}
			else if (SceneIdExtensions.IsAnyMetaworld(_scenesController.CurrentScene))
			{
				@event.LocationMode = "special";
			}
			else
			{
				@event.LocationMode = "default";
			}

			// MaxLevel applies the normal-level formula to the furthest opened level. With no
			// opened-level record it keeps its current value.
			var openedLevel = UserDataHolder.GetOpenedLevel();
			if (openedLevel != null)
			{
				@event.MaxLevel = (openedLevel.OpenedSeason * Constants.MAX_LEVEL_IN_SEASON) + openedLevel.OpenedLevel + 1;
			}
		}

		/// <summary>
		/// The total is the sum of the two counts; for example, 3 in-app and 7 invitable give 10.
		/// Both counts are stored as given, with no range checks.
		/// </summary>
		public void AddSocialData(SocialProfile profile, int inAppFriendsCount, int invFriendsCount)
		{
			_profile = profile;
			_appFriends = inAppFriendsCount;
			_invFriends = invFriendsCount;
			_allFriends = _appFriends + _invFriends;
		}
	}
}
