/*
 * Window shown when a season is finished, offering to share a wall post before moving on to the
 * next season. Initialize clears the persisted show flag and subscribes to the social controller's
 * post-finished event. The go-ahead handler shares, asks for login through the auth window, or
 * closes straight away. Closing, directly or after a post finishes, goes through CloseButtonClick,
 * which advances to the next season in a way that depends on the current scene.
 */
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Game;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Map;
using Mitaro.TreasureHunters.Map.MapMoving;
using Mitaro.TreasureHunters.RegularOffers;
using Mitaro.TreasureHunters.RegularOffers.AceInTheHole;
using Mitaro.TreasureHunters.RegularOffers.AceInTheHole.Events;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Social;
using Mitaro.TreasureHunters.Sound;
using Mitaro.TreasureHunters.Windows.Authorization;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.NewSeason
{
	public class NewSeasonWindow : BaseWindow
	{
		[Inject]
		private IScenesController _scenesController;
		[InjectOptional]
		private IMapMover _mapMover;
		[InjectOptional]
		private IMapController _mapController;
		[InjectOptional]
		private IMapModel _mapModel;
		[Inject]
		private ISocialController _socialController;
		[Inject]
		private SceneParamsRepository _sceneParamsRepository;
		[Inject]
		private NewSeasonWindowDataController _dataController;

		public tk2dUIToggleButton ShareToggle;

		private PostWallData _postWallData;

		public override void Initialize(BaseWindowParams @params)
		{
			// Subscribed before base.Initialize and removed in OnClose, so a post that finishes
			// after the window closes does not reach OnPostFinished.
			_socialController.OnPostFinished += OnPostFinished;

			base.Initialize(@params);
			SoundController.Play(SoundType.NewSeason);

			EventPublisher.Publish(new AceInTheHoleDataUpdated());

			// The setter writes through to PlayerPrefs, so once the window has appeared the flag
			// stays cleared across restarts.
			if (_dataController.NeedToShowNewSeasonWindow)
			{
				_dataController.NeedToShowNewSeasonWindow = false;
			}
		}

		public override void OnClose()
		{
			_socialController.OnPostFinished -= OnPostFinished;

			base.OnClose();
		}

		/// <summary>
		/// The default message and title use the current language, with the title formatted with
		/// the next season number; English variants and per-network links are added for specific
		/// social networks before posting.
		/// </summary>
		private void StartShare()
		{
			string message = LanguageController.GetText(LangElement.PostSeasonMessage);
			int seasonNumber = GetSeasonNumber();
			string gamePreviewSeasonCompleted = PostWallPictures.GetSeasonCompletePicture(_socialController.GetCurrentType(), seasonNumber);
			string ruTitle = LanguageController.GetText(LangElement.PostSeasonTitle);
			string title = string.Format(ruTitle, seasonNumber);
			var messageEn = LanguageController.GetText(LangElement.PostSeasonMessage, LangType.EN);
			var titleEn = LanguageController.GetText(LangElement.PostSeasonTitle, LangType.EN);
			var titleFormattedEn = string.Format(titleEn, seasonNumber);
			_postWallData = new PostWallData(message, title, "https://apps.facebook.com/example_game", gamePreviewSeasonCompleted);
			_postWallData.MessageSet.Add(SocialNetworkType.Facebook, messageEn);
			_postWallData.TitleSet.Add(SocialNetworkType.Facebook, titleFormattedEn);
			_postWallData.LinkSet.Add(SocialNetworkType.Facebook, "https://apps.facebook.com/example_game");

			_postWallData.LinkSet.Add(SocialNetworkType.OK, "http://ok.ru/game/example_game");

			_postWallData.LinkSet.Add(SocialNetworkType.VK, "https://vk.com/example_game");

			// No callback is passed here; completion arrives through OnPostFinished, which closes
			// the window whatever the result.
			_socialController.PostWallNoCallback(_postWallData);
		}

		private void OnPostFinished(bool result, PostWallData data)
		{
			CloseButtonClick();
		}

		/// <summary>
		/// Returns one above the current season: on the map, a CurrentSeason of 2 gives 3; in other
		/// scenes the Game scene's stored params are used instead. The map model is optional, so it
		/// must be bound whenever the Map scene is current.
		/// </summary>
		private int GetSeasonNumber()
		{
			int season = 0;
			if (_scenesController.CurrentScene == SceneId.Map) {
				season = _mapModel.CurrentSeason;
			} else {
				var gameParams = _sceneParamsRepository.GetParams<GameParams> (SceneId.Game);
				season = gameParams.Season;
			}
			return season + 1;
		}

		/// <summary>
		/// From the Game scene, the Map is loaded in SwitchToNextSeason mode with the last played
		/// level. On the Map, the window closes and the map itself moves to the next season. Any
		/// other scene only closes the window.
		/// </summary>
		protected override void CloseButtonClick()
		{
			switch (_scenesController.CurrentScene)
			{
				case SceneId.Game:
					var gameParams = _sceneParamsRepository.GetParams<GameParams> (SceneId.Game);
					_scenesController.LoadScene (SceneId.Map, new MapParams (MapEntryMode.SwitchToNextSeason, SceneId.Game, new MapParams.LastPlayedLevelData (gameParams.Level, gameParams.Season, gameParams.LevelType)));
					break;
				case SceneId.Map:
					_windowsController.CloseWindow(WindowType.NewSeason, true, false);
					
					_mapController.ResetLastPlayedLevelData();
					_mapMover.SwitchSeason(_mapModel.CurrentSeason + 1);
					_mapController.UpdateMap(true);

					SoundController.Play (SoundType.NewSeasonClouds);
					break;
				default:
					_windowsController.CloseWindow(WindowType.NewSeason, true, false);
					break;
			}
		}

		private void GoAheadWindowClick()
		{
			// Sharing is attempted only with the toggle on and a reachable network; otherwise the
			// window closes without posting.
			if (ShareToggle.IsOn)
			{
				if (Application.internetReachability != NetworkReachability.NotReachable)
				{
					if (_socialController.IsLogined())
					{
						StartShare();
					}
					else
					{
						_windowsController.OpenWindow(WindowType.Auth, new AuthWindowParams(this.OnAuthWindowClosed, AuthWindowCallReason.WinGame, UserDataHolder.GetLastSocialType()));
					}
				}
				else
				{
					CloseButtonClick();
				}
			}
			else
			{
				CloseButtonClick();
			}
		}

		private void OnAuthWindowClosed(bool isLogined)
		{
			// Sharing after login again requires a reachable network; a failed login or a lost
			// connection closes the window instead.
			if (isLogined && Application.internetReachability != NetworkReachability.NotReachable)
			{
				this.StartShare();
			}
			else
			{
				this.CloseButtonClick();
			}
		}
	}
}
