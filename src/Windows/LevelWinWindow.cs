/*
 * Shows the level-complete window, with animated stars, the stored score and a share toggle, and
 * then routes the player onward. Initialize reads the game scene params and, when online and
 * logged in, asks for friends' best scores, which IsChampion later reads back from the
 * controller's cache. Next either goes straight to Handle or first posts to the wall, going
 * through the authorization window when not logged in. Every branch ends in Handle, which opens
 * the rate window, the champion window or the map. While a social login started from the friends
 * panel runs, the close, next and restart buttons do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Facebook.Unity;
using UnityEngine;
using Zenject;
using Game;
using Scenes;
using Social;
using Sound;
using Windows.LevelWin;
using Language;

namespace Windows
{
	public class LevelWinWindow : BaseWindow
	{
		[Inject] 
		private ILevelLoadingController _levelLoadingController;
		[Inject]
		private ISocialController _socialController;
		[Inject]
		private SceneParamsRepository _sceneParamsRepository;
		[Inject]
		private IScenesController _scenesController;
		[Inject]
		private IAnalyticsController _analyticsController;
		[Inject]
		private ITaskController _taskController;
		[Inject]
		private LevelWinWindowDataController _dataController;
		
		public FriendsPanel FriendsPanel;
		public TextMeshController WindowTitle;
		public List<StarData> Stars = new List<StarData>();
		public tk2dUIToggleButton Share;
		public GameObject ShareGroup;
		public TextMeshController Score;

		private GameParams _gameParams;
		private TaskData _levelTask;
		private PostWallData _postWallData;
		private LevelWinWindowParams _params;

		public override void Initialize( BaseWindowParams @params )
		{
			base.Initialize( @params );
			
			SoundController.Play(SoundType.WindowWin);
			
			_params = @params as LevelWinWindowParams;
			_gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
			
			_levelTask = _levelLoadingController.GetTaskForLevel( _gameParams.Season, _gameParams.Level, _gameParams.LevelType );
			
			// The login callbacks clear and set _isUserCanCloseWindow, so the buttons are blocked
			// until login ends.
			FriendsPanel.Initialize(_gameParams.Season, _gameParams.Level, OnSocialLoginStarted, OnSocialLoginFinished);

			if (Application.internetReachability != NetworkReachability.NotReachable && _socialController.IsLogined())
			{
				_socialController.GetFriendsBestScore( _gameParams.Season, _gameParams.Level );
			}

			ShareGroup.SetActive( true );
			
			UpdateWindow();
			SendAnalytics();
			
			if (_socialController.GetCurrentType() == SocialNetworkType.OK)
			{
				//Share weekness for odnolki
				Share.IsOn = false;
			}
			else
			{
				// Restores the player's last choice, so a player who switched sharing off keeps it
				// off in later wins.
				Share.IsOn = !_dataController.IsUserTurnedOffShareToggle;
			}
			
			// Attached after the initial value is set, so that assignment is never saved as the
			// player's choice.
			Share.OnToggle += OnToggleStateChanged;
		}

		public override void OnClose()
		{
			base.OnClose();
		}

		private void OnToggleStateChanged(tk2dUIToggleButton toggle)
		{
			_dataController.IsUserTurnedOffShareToggle = !Share.IsOn;
		}
		
		private void SendAnalytics()
		{
			_analyticsController.SendWinGameEvent( _taskController.CurrentTargets );
		}

		private void OnSocialLoginStarted()
		{
			_isUserCanCloseWindow = false;
		}
		
		private void OnSocialLoginFinished()
		{
			_isUserCanCloseWindow = true;
		}
		
		private void UpdateWindow()
		{
			string title = LanguageController.GetText( LangElement.WinWindowTitle );
			// Display number across seasons of 20 levels: season 1, level 4 gives 1*20+4+1 = 25.
			var level = _gameParams.Season * 20 + _gameParams.Level + 1;
			// Levels other than NormalLevel get an empty number in the title.
			string count = _gameParams.LevelType != LevelType.NormalLevel ? string.Empty : level.ToString();
			
			WindowTitle.SetText( string.Format( title, count ) );

			int collectedScore = UserDataHolder.GetScoreForLevel(_gameParams.Season, _gameParams.Level);
			Score.SetText( string.Format( LanguageController.GetText( LangElement.LevelStartWindowScore ), collectedScore ) );
			
			StartCoroutine( AnimateStars() );
		}

		/// <summary>
		/// Hides every star, waits 0.2 s, then shows the first N, where N is the star count stored
		/// for this level. Each one scales from 0 to 1 over 0.5 s with its own sound, and the next
		/// follows 0.5 s later. With three slots and two stars earned, two appear and the third
		/// stays hidden.
		/// </summary>
		private IEnumerator AnimateStars()
		{
			var stars = UserDataHolder.GetStarsForLevel( _gameParams.Season, _gameParams.Level );
			
			Stars.ForEach( c => c.Star.SetActive( false ) );
			yield return new WaitForSeconds( .2f );
			
			for ( var index = 0; index < Stars.Count; index++ )
			{
				var data = Stars[index];
				var isActive = index < stars;

				if ( !isActive )
				{
					continue;
				}

				data.Star.SetActive( true );
				data.Star.transform.localScale = Vector3.zero;
				data.Star.transform.DOScale( 1, 0.5f ).SetEase( Ease.OutBack );
				SoundController.Play(data.SoundType);
				
				yield return new WaitForSeconds( .5f );
			}
		}

		/// <summary>
		/// Ends the star sequence if the window is disabled partway through it.
		/// </summary>
		private void OnDisable()
		{
			StopAllCoroutines();
		}
		
		/// <summary>
		/// Called back by the authorization window opened from NextButtonClick. Sharing goes ahead
		/// only if login succeeded and the device is still online; otherwise the flow skips to
		/// Handle.
		/// </summary>
		private void OnAuthWindowClosed(bool isLogined)
		{
			if (isLogined && Application.internetReachability != NetworkReachability.NotReachable)
			{
				StartShare();
			}
			else
			{
				Handle();
			}
		}
		
		/// <summary>
		/// Closes this window first. The rate window takes priority and gets OpenChampionOrMap as
		/// its callback, so the same route resumes after it.
		/// </summary>
		private void Handle()
		{
			_windowsController.CloseWindow( WindowType.LevelWin, true );

			if ( TryOpenRateWindow() )
			{
				return;
			}
			
			OpenChampionOrMap();
		}

		private void OpenChampionOrMap()
		{
			if ( IsChampion() )
			{
				_windowsController.OpenWindow( WindowType.Champion );
			}
			else
			{
				// Example: with the opened level at 5 in season 0, winning normal level 4 of
				// season 0 enters the map with MoveToNextLevelAndStart. Any other level, season or
				// level type uses None.
				var entryMode = MapEntryMode.None;
				
				if (_gameParams.LevelType == LevelType.NormalLevel &&
				    _gameParams.Level == (UserDataHolder.GetOpenedLevel().OpenedLevel - 1) &&
				    _gameParams.Season == UserDataHolder.GetOpenedLevel().OpenedSeason)
				    {
					    entryMode = MapEntryMode.MoveToNextLevelAndStart;
				    }
				
				
				_scenesController.LoadScene(SceneId.Map, new MapParams(entryMode, SceneId.Game));
			}
		}

		private bool TryOpenRateWindow()
		{
			// Shown only when the rate button was never pressed, this is the first win, and the
			// result's LevelNumber is 19.
			if (!ViralController.IsAppRatePressed() && _params.Result.IsFirstWin && _params.Result.levelWinData.LevelNumber == 19)
			{
				_windowsController.OpenWindow(WindowType.RateApp, new RateAppWindowParams(OpenChampionOrMap));
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// The scan over cached friend scores keeps its last verdict. Any entry at or below the
		/// player's score sets it true, but a null entry resets it to false and stops the scan. No
		/// cache, or an empty list, gives false.
		/// </summary>
		private bool IsChampion()
		{
			var score = UserDataHolder.GetScoreForLevel(_gameParams.Season, _gameParams.Level);
			var config = _socialController.GetFriendsBestScoreCache(_gameParams.Season, _gameParams.Level);
			var isNewChampion = false;
			
				if ( config != null )
				{
					foreach ( FriendsLevelInfo info in config.LevelInfo )
					{
						if ( info != null )
						{
							if ( info.Score <= score )
							{
								isNewChampion = true;
							}
						}
						else
						{
							isNewChampion = false;
							break;
						}
					}
				}

			return isNewChampion;
		}

		/// <summary>
		/// Builds one wall post with variants for each network. Facebook gets an English title and
		/// message, OK and VK get the Russian message, and the Russian title serves as both the
		/// default title and the app title. The post number uses the same season*20+level+1 formula
		/// as the window title.
		/// </summary>
		private void StartShare()
		{
			Resources.UnloadUnusedAssets();
			var postNum = _gameParams.Season * 20 + _gameParams.Level + 1;
			
			var message = LanguageController.GetText(LangElement.PostWinLevelMessage);
       		var imageUrl = PostWallPictures.GetLevelCompleteCommonPicture(_socialController.GetCurrentType());
			
	        var titleRu = LanguageController.GetText(LangElement.PostWinLevelTitle, LangType.RU);
       		var titleTissRu = string.Format(titleRu, postNum);
			
			var msgFacebook = LanguageController.GetText( LangElement.PostWinLevelMessage, LangType.EN);
			var msgOther = LanguageController.GetText( LangElement.PostWinLevelMessage, LangType.RU);
			var titleFacebookEn = LanguageController.GetText(LangElement.PostWinLevelTitle, LangType.EN);
			var titleFacebook = string.Format( titleFacebookEn, postNum );
	        
	        var postData = new PostWallData(message, titleTissRu, "https://game.example/fb",
				imageUrl);
			
			postData.LinkSet.Add( SocialNetworkType.Facebook, "https://game.example/fb" );
			postData.LinkSet.Add( SocialNetworkType.OK, "http://game.example/ok" );
			postData.LinkSet.Add( SocialNetworkType.VK, "https://game.example/vk" );
			
			postData.TitleSet.Add( SocialNetworkType.Facebook, titleFacebook );
			
			postData.MessageSet.Add( SocialNetworkType.Facebook, msgFacebook );
			postData.MessageSet.Add( SocialNetworkType.OK, msgOther );
			postData.MessageSet.Add( SocialNetworkType.VK, msgOther );
			
			postData.PictureSet.Add( SocialNetworkType.Facebook, PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkType.Facebook) );
			postData.PictureSet.Add( SocialNetworkType.OK, PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkType.OK) );
			postData.PictureSet.Add( SocialNetworkType.VK, PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkType.VK) );
			
			postData.AdditionalData.Add(AdditionalPostDataType.AppTitle, titleTissRu);
	        
	        // Whatever the outcome, OnShareFinished moves on through Handle.
	        _socialController.PostWall(postData, OnShareFinished);
	        _postWallData = postData;
		}
		
		private void OnShareFinished(BaseResponse response)
		{
			// Only response code 10 counts as success here; it gates the analytics event, not the
			// navigation.
			var isSuccess = response.Code == 10;
			
			Handle();
			
			if ( isSuccess )
			{
				_analyticsController.SendBoastOfVictoryWallPostEvent();
			}
		}

		/// <summary>
		/// Bypasses Handle, so this path never shows the rate or champion window.
		/// </summary>
		protected override void CloseButtonClick()
		{
			if ( !_isUserCanCloseWindow )
			{
				return;
			}
			
			_windowsController.CloseWindow( WindowType.LevelWin, true );
			
			// В окне победы при нажатии кнопки назад игрок переходит на карту
			// со смещением на пройденный уровень 
			_scenesController.LoadScene( SceneId.Map, new MapParams( MapEntryMode.MoveToNextLevelButDontStart, SceneId.Game ) );
		}

		private void NextButtonClick()
		{
			if ( !_isUserCanCloseWindow )
			{
				return;
			}
			
			// Offline or with sharing off, the player moves on without posting; online but logged
			// out, authorization is asked first.
			if ( !Share.IsOn )
			{
				Handle();
			}
			else
			{
				if (Application.internetReachability != NetworkReachability.NotReachable)
				{
					if ( _socialController.IsLogined() )
					{
						StartShare();
					}
					else
					{
						_windowsController.OpenWindow( WindowType.Authorization,
							new AuthWindowParams(OnAuthWindowClosed, AuthWindowCallReason.WinGame, UserDataHolder.GetLastSocialType()) );
					}
				}
				else
				{
					Handle();
				}
			}
		}

		private void RestartButtonClick()
		{
			if ( !_isUserCanCloseWindow )
			{
				return;
			}
			
			_windowsController.CloseWindow( WindowType.LevelWin, true );
			
			// The restart always uses FromMap as the start call type, whatever started the level.
			var gameParams = new GameParams (_gameParams.Season, _gameParams.Level, _gameParams.LevelType, LevelStartCallType.FromMap);
			_scenesController.RestartScene(gameParams);
		}

		[Serializable]
		public class StarData
		{
			public GameObject Star;
			public SoundType SoundType;
		}
	}
	
	
	/// <summary>
	/// Carries the battle result that TryOpenRateWindow checks for the first win and the level
	/// number.
	/// </summary>
	public class LevelWinWindowParams : BaseWindowParams
	{
		public EndBattleResult Result;

		public LevelWinWindowParams( EndBattleResult result )
		{
			Result = result;
		}
	}
}
