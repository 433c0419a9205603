/*
 * Shows the end-of-level champion screen: a three-entry ranking of the player against friends'
 * best scores or the level's silver and gold scores, plus a share button that posts the result to
 * the player's social network. Initialize reads the game scene's params and the level task, builds
 * the ranking and sends a view event. With no network logged in, sharing first opens the login
 * window; after login it refetches friends' scores and re-checks champion status before posting.
 * Every exit, including a finished post, goes through CloseWindow, which loads the map scene.
 */
namespace Windows.Champion
{
	using Social;
	using Game;
	using Scenes;
	using Map;
	using Zenject;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using Language;
	using Analytics.Main;

	public class ChampionWindow : BaseWindow
	{
		[SerializeField]
		private TopController _topController;
        [SerializeField]
        private GameObject _shareButton;
        [SerializeField]
        private GameObject _spinner;

		[Inject]
		private ISocialController _socialController;
		[Inject]
		private ILevelLoadingController _levelLoadingController;
		[Inject]
		private SceneParamsHolder _sceneParamsHolder;
		[Inject]
		private IScenesController _scenesController;
        [Inject]
        private IMainAnalyticsController _mainAnalyticsController;
        [Inject]
        private IInstantiator _instantiator;

		/// <summary>
		/// Read from the game scene's params in Initialize; every later method reads season, level
		/// and level type from here, so Initialize must run first.
		/// </summary>
		private GameParams _gameParams;
		/// <summary>
		/// Task for the played level; its Silver and Gold scores fill ranking slots that have no
		/// friend.
		/// </summary>
		private TaskData _levelTask;
        private PostWallData _postWallData;

		public override void Initialize (BaseWindowParams @params)
		{
			// Subscribed before base.Initialize and removed in OnClose, so a finished post closes
			// the window only while this window is open.
			_socialController.OnPostFinished += OnPostFinished;	
			base.Initialize (@params);

			_gameParams = _sceneParamsHolder.GetParams<GameParams> (SceneId.Game);
			// Must follow the params lookup above, since the task is chosen by the season, level
			// and level type read there.
			_levelTask = _levelLoadingController.GetTaskForLevel (_gameParams.Season, _gameParams.Level, _gameParams.LevelType);
			SetupTop ();
            _mainAnalyticsController.SendLevelChampionScreenViewEvent();
            Sound.SoundPlayer.Play(Sound.SoundType.Progress);
		}

		public override void OnClose ()
		{
			_socialController.OnPostFinished -= OnPostFinished;
			base.OnClose ();
		}

		private void SetupTop ()
		{
			// The list always ends with three entries: the player plus two slots filled by friends
			// or dummies.
			List<TopPersonData> persons = new List<TopPersonData> ();

			TopPersonData playerData = GetPlayerData ();
			persons.Add (playerData);

			FriendsBestScore friendsData = _socialController.GetFriendsBestScoreCache (_gameParams.Season, _gameParams.Level);
			// Slot i uses the i-th friend if the cached list has one, else a dummy; e.g. with one
			// friend cached, slot 0 is that friend and slot 1 a gold dummy.
			for (int i = 0; i < 2; i++) {
				// A null cache or null level list counts as no friends, so both slots become
				// dummies.
				bool isDataExist = friendsData != null && friendsData.LevelInfo != null && i < friendsData.LevelInfo.Count;
				if (isDataExist) {
					TopPersonData friendData = GetFriendData (friendsData.LevelInfo [i].Uid, friendsData.LevelInfo [i].Score);
					persons.Add (friendData);
				} else {
					TopPersonData dummyDataGold = GetDummyData (i);
					persons.Add (dummyDataGold);
				}
			}
				
			// Sorts by descending score; e.g. player 120, silver 100, gold 150 gives gold, player,
			// silver.
			persons.Sort (delegate(TopPersonData x, TopPersonData y) {
				{
					return y.Score.CompareTo (x.Score);
				}
			});

			_topController.Initialize (persons);
		}

		private TopPersonData GetPlayerData ()
		{
            var playerData = new TopPersonData();
            playerData.PersonType = TopPersonType.Player;
            playerData.Score = UserDataHolder.GetScoreForLevel(_gameParams.Season, _gameParams.Level, _gameParams.LevelType);
			
            // With no cached profile, such as before login, the player entry keeps only its type
            // and score.
            var socialInfo = _socialController.GetCurrentCashedSocialProfile ();
			if (socialInfo != null) {
				playerData.Name = socialInfo.Name;
				playerData.Id = socialInfo.Uid;
				playerData.PictureUrl = socialInfo.PictureUrl;
			}

			return playerData;
		}

		private TopPersonData GetFriendData (string id, int score)
		{
            var friendData = new TopPersonData();
            friendData.PersonType = TopPersonType.Friend;
            friendData.Score = score;
			
			// A friend with no known profile still appears, with score and no name or picture.
			var socialInfo = _socialController.GetFriendSocialProfile (id);
			if (socialInfo != null) {
				friendData.Name = socialInfo.Name;
				friendData.Id = socialInfo.Uid;
				friendData.PictureUrl = socialInfo.PictureUrl;
			}

			return friendData;
		}

		private TopPersonData GetDummyData (int index)
		{
			var dummyData = new TopPersonData ();
            dummyData.PersonType = TopPersonType.Dummy;
			// Index 0 takes the silver score and index 1 the gold score, matching the two slots of
			// SetupTop.
			dummyData.Score = index == 0 ? _levelTask.Silver : _levelTask.Gold;

			return dummyData;
		}

		private void Share ()
		{
            Resources.UnloadUnusedAssets();

			// One-based level number across seasons; e.g. season 2, level 4 and a
			// MAX_LEVEL_IN_SEASON of 30 give 2 * 30 + 4 + 1 = 65.
			int levelNumber = _gameParams.Season * Constants.MAX_LEVEL_IN_SEASON + _gameParams.Level + 1;
			int score = UserDataHolder.GetScoreForLevel (_gameParams.Season, _gameParams.Level, _gameParams.LevelType);

			var message = LanguageController.GetText (LangElement.PostChampionMessage);
	     	var picture = PostWallPictures.GetLevelChampionPicture (_socialController.GetCurrentType ());
	        var title_ru = LanguageController.GetText (LangElement.PostChampionTitle, LangType.RU);
	        // The title texts are formatted with the level number and score as arguments.
	        var title_cur = string.Format (title_ru, levelNumber, score);

        	var message_en = LanguageController.GetText (LangElement.PostChampionMessage, LangType.EN);
	        var message_cur = LanguageController.GetText (LangElement.PostChampionMessage, LangType.RU);
	        var title_en = LanguageController.GetText (LangElement.PostChampionTitle, LangType.EN);
	        var title_ru_base = LanguageController.GetText (LangElement.PostChampionTitle, LangType.RU);
	        var title_en_cur = string.Format (title_en, levelNumber, score);
	        var title_ru_cur = string.Format (title_ru_base, levelNumber, score);

	        // The base post holds the current-language message and the current network's picture;
	        // the per-network sets below give the Facebook entry English texts and the OK and VK
	        // entries RU texts.
	        var postWallData = new PostWallData (message, title_cur, "https://apps.facebook.com/treasurehuntersgame", picture);
	        postWallData.LinkSet.Add (SocialNetworkType.Facebook, "https://apps.facebook.com/treasurehuntersgame");
	        postWallData.LinkSet.Add (SocialNetworkType.OK, "http://ok.ru/game/treasurehunters");
	        postWallData.LinkSet.Add (SocialNetworkType.VK, "https://vk.com/treasure_hunters_game");

	        postWallData.MessageSet.Add (SocialNetworkType.Facebook, message_en);
	        postWallData.MessageSet.Add (SocialNetworkType.OK, message_cur);
	        postWallData.MessageSet.Add (SocialNetworkType.VK, message_cur);

	        postWallData.PictureSet.Add (SocialNetworkType.Facebook, PostWallPictures.GetLevelChampionPicture (SocialNetworkType.Facebook));
	        postWallData.PictureSet.Add (SocialNetworkType.OK, PostWallPictures.GetLevelChampionPicture (SocialNetworkType.OK));
	        postWallData.PictureSet.Add (SocialNetworkType.VK, PostWallPictures.GetLevelChampionPicture (SocialNetworkType.VK));

	        postWallData.TitleSet.Add (SocialNetworkType.Facebook, title_en_cur);
	        postWallData.TitleSet.Add (SocialNetworkType.OK, title_ru_cur);
	        postWallData.TitleSet.Add (SocialNetworkType.VK, title_ru_cur);

	        postWallData.AdditionalData.Add (AdditionalPostDataType.AppTitle, title_cur);

	        _postWallData = postWallData;
	        // The window closes from OnPostFinished when the social controller raises that event,
	        // not from here.
	        _socialController.PostWallNoCallback (postWallData);
		}

        private void OnPostFinished(bool result, PostWallData data)
        {
            // Only a successful post is counted in analytics; the window closes either way.
            if (result)
            {
                _mainAnalyticsController.SendLevelChampionWallPost();
            }
            CloseWindow();
        }

        protected override void CloseButtonClick()
        {
            CloseWindow();
        }

        private void ShareButtonClick()
        {
            // The offline check comes first, so neither the login window nor a post is tried
            // without a connection.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet, null);
                return;
            }

            if (_socialController.GetCurrentType() == SocialNetworkType.None)
            {
                // Login reports back through OnLoginFinished, which goes on to share.
                _windowsController.OpenWindow(WindowType.Auth, new Authorization.AuthWindowParams(OnLoginFinished, Authorization.AuthWindowCallReason.WinGame, UserDataHolder.GetLastSocialType()));
            }
            else
            {
                Share();
            }
        }

        private void OnLoginFinished(bool isSuccess)
        {
            // A failed or cancelled login leaves the window open with the share button as it was.
            if (!isSuccess)
            {
                return;
            }

            // Hides the share button behind the spinner until friends' scores arrive, so it can't
            // be pressed twice.
            ShowShareButton(false);
            _socialController.OnGetFriendsBestScore += GetFriendsBestScoreFinished;
            _socialController.GetFriendsBestScore(_gameParams.Season, _gameParams.Level);
        }

        /// <summary>
        /// Unsubscribes at once so a later score update does not run this flow again.
        /// </summary>
        private void GetFriendsBestScoreFinished(FriendsBestScore score)
        {
            ShowShareButton(true);
            _socialController.OnGetFriendsBestScore -= GetFriendsBestScoreFinished;
            var championChecker = _instantiator.Instantiate<ChampionChecker>();
            // Friends' scores may have changed after login, so champion status is checked again; a
            // player no longer ahead only closes the window.
            if (championChecker.IsChampion(_gameParams.Season, _gameParams.Level, _gameParams.LevelType))
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    Share();
                }
                else
                {
                    _windowsController.OpenWindow(WindowType.NoInternet, null);
                }
            }
            else
            {
                CloseButtonClick();
            }
        }

        private void ShowShareButton(bool value)
        {
            _shareButton.SetActive(value);
            _spinner.SetActive(!value);
        }

        private void CloseWindow()
        {
            // Also removed here so a pending friends-score request can't run the share flow after
            // the window has begun closing.
            _socialController.OnGetFriendsBestScore -= GetFriendsBestScoreFinished;
            MapEntryMode mode = MapEntryMode.None;
            // Moves on only after a normal level that was the one just below the opened level in
            // the opened season; e.g. with level 5 of season 1 opened, playing level 4 of season 1
            // qualifies.
            if (_gameParams.LevelType == LevelType.Normal && _gameParams.Level == UserDataHolder.GetOpenedLevel().OpenedLevel - 1 && 
                _gameParams.Season == UserDataHolder.GetOpenedLevel().OpenedSeason)
            {
                mode = MapEntryMode.MoveToNextLevelAndStart;
            }
            _scenesController.LoadScene(SceneId.Map, new MapParams(mode, SceneId.Game, new MapParams.LastPlayedLevelData(_gameParams.Level, _gameParams.Season, _gameParams.LevelType)));
        }
	}
}
