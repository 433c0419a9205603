/*
 * Runs the new-season window. Opening it clears the saved show flag, and the proceed button either
 * closes it or shares a season post, logging in first if needed. When the post finishes, the
 * window closes. Closing either loads the map from a game scene or advances the current map to the
 * next season.
 */
using UnityEngine;
using Zenject;

namespace Windows
{
	public class NewSeasonWindow : BaseWindow
	{
		public tk2dUIToggleButton ShareToggle;

		[Inject]
		private IScenesController _scenesController;
		[InjectOptional]
		private Map.IMapMover _mapMover;
		[InjectOptional]
		private Map.IMapController _mapController;
		[Inject]
		private ISocialController _socialController;
		[Inject]
		private SceneParamsRepository _sceneParamsRepository;
		[Inject]
		private NewSeasonWindowDataController _dataController;


		PostWallData _postWallData;


		public override void Initialize(BaseWindowParams @params)
		{
			// Subscribed before base initialization and removed in OnClose, so a later post result
			// cannot close this window again.
			_socialController.OnPostFinished += OnPostFinished;

			base.Initialize(@params);

			SoundController.Play(SoundType.WindowNewSeason);

			EventPublisher.Publish(new Events.MapEvents.UpdateAceInTheHoleButtonEvent());
            
			#region NewSeasonData
			// The setter writes PlayerPrefs at once; the check skips that write when the flag is
			// already false.
			if(_dataController.NeedToShowNewSeasonWindow)
				_dataController.NeedToShowNewSeasonWindow = false;
			#endregion
		}

		public override void OnClose()
		{
			_socialController.OnPostFinished -= OnPostFinished;

			base.OnClose();
		}

		private void StartShare()
		{
			string message = LanguageController.GetText(LangElement.PostSeasonMessage);
			int seasonNumber = GetSeasonNumber();
			string pictureUrl = PostWallPictures.GetSeasonCompletePicture(_socialController.GetCurrentType(), seasonNumber);
			string title = LanguageController.GetText(LangElement.PostSeasonTitle);
			// The title text is used as a format string with the one-based season number.
			string postTitle = string.Format(title, seasonNumber);

			string messageEn = LanguageController.GetText(LangElement.PostSeasonMessage, LangType.EN);
			string titleEn = LanguageController.GetText(LangElement.PostSeasonTitle, LangType.EN);
			string postTitleEn = string.Format(titleEn, seasonNumber);

            
			_postWallData = new PostWallData(message, postTitle, "https://apps.example/game-facebook", pictureUrl);
			// Facebook gets English text and its own link; OK and VK get only their own links over
			// the localized text.
			_postWallData.MessageSet.Add(SocialNetworkType.Facebook, messageEn);
			_postWallData.TitleSet.Add(SocialNetworkType.Facebook, postTitleEn);
			_postWallData.LinkSet.Add(SocialNetworkType.Facebook, "https://apps.example/game-facebook");
			_postWallData.LinkSet.Add(SocialNetworkType.OK, "http://apps.example/game-ok");
			_postWallData.LinkSet.Add(SocialNetworkType.VK, "https://apps.example/game-vk");

			// The result arrives through the OnPostFinished event subscribed in Initialize.
			_socialController.PostWallNoCallback(_postWallData);
		}

		private void OnPostFinished(bool result, PostWallData data)
		{
			CloseButtonClick();
		}

		private int GetSeasonNumber()
		{
			int season = 0;
			// The season comes from the map controller on the map, otherwise from the game scene's
			// stored params; it is returned plus one, so season 2 gives 3.
			if(_scenesController.CurrentScene == SceneId.Map)
			{
				season = _mapController.CurrentSeason;
			}
			else
			{
				var gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
				season = gameParams.Season;
			}

			return season + 1;
		} 

		protected override void CloseButtonClick()
		{
			_windowsController.CloseWindow(WindowType.NewSeason);
            
			// From a game scene, the map loads in next-season mode. On the map, the last-played
			// markers are reset to -1 and the map switches season in place.
			if(_scenesController.CurrentScene == SceneId.Game)
				_scenesController.LoadScene(SceneId.Map, new MapParams(MapEntryMode.SwitchToNextSeason, SceneId.Game));
			else
			{
				UserDataHolder.LastPlayedLevel = -1;
				UserDataHolder.LastPlayedSeason = -1;
				_mapMover.SwitchSeason(true);
				_mapController.UpdateMap(true);
			}
		}

		private void GoAheadWindowClick()
		{
			// Sharing needs the toggle on and some network; otherwise the window just closes.
			if(ShareToggle.IsOn && Application.internetReachability != NetworkReachability.NotReachable)
			{
				if(_socialController.IsLogined())
				{
					StartShare();
				}
				else
				{
					_windowsController.OpenWindow(WindowType.Authorization, new AuthWindowParams(OnAuthWindowClosed, AuthWindowCallReason.WinGame, UserDataHolder.GetLastSocialType())); 
				}
			}
			else
				CloseButtonClick();
		}

		private void OnAuthWindowClosed(bool isLogined)
		{
			// The network is checked again because it may have dropped while authorizing.
			if(isLogined && Application.internetReachability != NetworkReachability.NotReachable)
				StartShare();
			else
				CloseButtonClick();
		}
	}
}
