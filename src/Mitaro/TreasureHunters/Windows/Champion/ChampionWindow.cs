/*
 * Shows the champion window after a game. It ranks the player against up to two friends, filling
 * any empty slots with dummy rows that carry the level task's silver and gold scores, and offers a
 * share button that posts the result to the current social network. Initialize reads the game
 * scene params and the level task, which SetupTop, Share and CloseWindow all rely on, and
 * subscribes to post results so that a finished post closes the window. When no social network is
 * logged in, sharing first goes through the auth window, a fresh friends-score request and a
 * champion re-check. Every close path loads the map scene.
 */
using System;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Game;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Map;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Social;
using UnityEngine;
using Zenject;
using Application = UnityEngine.Application;

namespace Mitaro.TreasureHunters.Windows.Champion
{
    public class ChampionWindow : BaseWindow
    {
        #region Inject

        [Inject] private ISocialController _socialController;
        [Inject] private ILevelLoadingController _levelLoadingController;
        [Inject] private SceneParamsRepository _sceneParamsRepository;
        [Inject] private IScenesController _scenesController;
        [Inject] private Analytics.Main.IMainAnalyticsController _mainAnalyticsController;
        [Inject] private IInstantiator _instantiator;

        #endregion

        [SerializeField] private TopController _topController;
        [SerializeField] private GameObject _shareButton;
        [SerializeField] private GameObject _spinner;

        /// <summary>
        /// Read in Initialize. Season, level and level type from here key every score lookup, the
        /// share title and the map entry mode.
        /// </summary>
        private GameParams _gameParams;
        /// <summary>
        /// Task for the played level; its Silver and Gold scores fill the dummy ranking rows.
        /// </summary>
        private TaskData _levelTask;
        private PostWallData _postWallData = null;

        public override void Initialize(BaseWindowParams @params)
        {
            // Paired with the unsubscribe in OnClose, so a post that finishes after the window has
            // closed does not run CloseWindow again.
            _socialController.OnPostFinished += OnPostFinished;
            base.Initialize(@params);
            // Must run before GetTaskForLevel and SetupTop, which both read _gameParams.
            _gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
            _levelTask = _levelLoadingController.GetTaskForLevel(_gameParams.Season, _gameParams.Level,
                _gameParams.LevelType);
            SetupTop();
            _mainAnalyticsController.SendLevelChampionScreenViewEvent();
            Sound.SoundController.Play(Sound.SoundType.Progress);            
        }

        public override void OnClose()
        {
            _socialController.OnPostFinished -= OnPostFinished;
            base.OnClose();
        }

        private void SetupTop()
        {
            // The list always ends up with three rows: the player plus two friend or dummy rows.
            List<TopPersonData> topPersons = new List<TopPersonData>();
            TopPersonData playerData = GetPlayerData();
            topPersons.Add(playerData);
            FriendsBestScore friendsBestScore = _socialController.GetFriendsBestScoreCache(_gameParams.Season,
                _gameParams.Level);
            // Slots are filled from friends' cached best scores in the order LevelInfo lists them;
            // a slot with no friend falls back to a dummy.
            const int amountUsers = 2;
            for (int i = 0; i < amountUsers; i++)
            {
                // A null cache, a null LevelInfo or a list with no entry at i each give a dummy
                // for that slot; for example, one friend in LevelInfo fills slot 0 and slot 1
                // becomes the gold dummy.
                var hasFriends = friendsBestScore != null && friendsBestScore.LevelInfo != null &&
                                 i < friendsBestScore.LevelInfo.Count;
                if (hasFriends)
                {
                    TopPersonData friendData = GetFriendData(friendsBestScore.LevelInfo[i].Uid, friendsBestScore.LevelInfo[i].Score);
                    topPersons.Add(friendData);
                }
                else
                {
                    TopPersonData dummyData = GetDummyData(i);
                    topPersons.Add(dummyData);
                }
            }
            // Sorts by descending score, so the top row has the highest score; for example, player
            // 1500, silver 1000 and gold 2000 give the gold dummy, then the player, then the
            // silver dummy. List.Sort is not stable, so rows with equal scores may come out in any
            // order.
            topPersons.Sort((x, y) => y.Score.CompareTo(x.Score));
            _topController.Initialize(topPersons);
        }

        private TopPersonData GetPlayerData()
        {
            TopPersonData data = new TopPersonData();
            data.PersonType = TopPersonType.Player;
            // The score comes from local user data, so the player row exists even without a social
            // profile; its name, id and picture stay unset when no cached profile is available.
            data.Score = UserDataHolder.GetScoreForLevel(_gameParams.Season,
                _gameParams.Level, _gameParams.LevelType);
            var socialProfile = _socialController.GetCurrentCashedSocialProfile();
            if (socialProfile != null)
            {
                data.Name = socialProfile.Name;
                data.Id = socialProfile.Uid;
                data.PictureUrl = socialProfile.PictureUrl;
            }
            return data;
        }

        private TopPersonData GetFriendData(string id, int score)
        {
            TopPersonData data = new TopPersonData();
            data.PersonType = TopPersonType.Friend;
            // The score comes from the cached leaderboard entry; the profile fields stay unset
            // when the friend's profile is not found.
            data.Score = score;
            var socialProfile = _socialController.GetFriendSocialProfile(id);
            if (socialProfile != null)
            {
                data.Name = socialProfile.Name;
                data.Id = socialProfile.Uid;
                data.PictureUrl = socialProfile.PictureUrl;
            }
            return data;
        }

        private TopPersonData GetDummyData(int index)
        {
            // Dummy rows have no name or id; slot 0 takes the task's Silver score and slot 1 its
            // Gold score.
            return new TopPersonData()
            {
                PersonType = TopPersonType.Dummy,
                Score = index == 0 ? _levelTask.Silver : _levelTask.Gold
            };
        }

        private void Share()
        {
            Resources.UnloadUnusedAssets();
            // Level number shown in the titles; for example, Season 1 and Level 4 give 1 * 20 + 4
            // + 1 = 25, which string.Format puts in placeholder {0}, with the score in {1}.
            int level = _gameParams.Season * 20 + _gameParams.Level + 1;
            int score = UserDataHolder.GetScoreForLevel(_gameParams.Season, _gameParams.Level, _gameParams.LevelType);

            //targets
            string posrMessageRu = LanguageController.GetText(LangElement.PostChampionMessage);
            
            string postRelPicture = PostWallPictures.GetLevelChampionPicture(_socialController.GetCurrentType());
            
            string postAppTitleRu = LanguageController.GetText(LangElement.PostChampionTitle, LangType.RU);
            string postAppTitle = string.Format(postAppTitleRu, level, score);

            //universal
            string posrMessageEn = LanguageController.GetText(LangElement.PostChampionMessage, LangType.EN);
            string posrMessageRu_1 = LanguageController.GetText(LangElement.PostChampionMessage, LangType.RU);
            
            string postAppTitleEn = LanguageController.GetText(LangElement.PostChampionTitle, LangType.EN);
            string postAppTitleRu_1 = LanguageController.GetText(LangElement.PostChampionTitle, LangType.RU);
            
            string postTitleEn = string.Format(postAppTitleEn, level, score);
            string postTitleRu = string.Format(postAppTitleRu_1, level, score);
            
            const string url = "https://game.example/facebook";

            // The base payload uses the current-language message and the Russian title. The
            // per-network sets below give Facebook an English message and title and give OK and VK
            // Russian ones, each with its own link and picture.
            PostWallData postWallData = new PostWallData(posrMessageRu, postAppTitle, url, postRelPicture);
            postWallData.LinkSet.Add(SocialNetworkType.Facebook, "https://game.example/facebook");
            postWallData.LinkSet.Add(SocialNetworkType.OK, "http://game.example/ok");
            postWallData.LinkSet.Add(SocialNetworkType.VK, "https://game.example/vk");
            
            postWallData.MessageSet.Add(SocialNetworkType.Facebook, posrMessageEn);
            postWallData.MessageSet.Add(SocialNetworkType.OK, posrMessageRu_1);
            postWallData.MessageSet.Add(SocialNetworkType.VK, posrMessageRu_1);
            
            postWallData.PictureSet.Add(SocialNetworkType.Facebook, PostWallPictures.GetLevelChampionPicture(SocialNetworkType.Facebook));
            postWallData.PictureSet.Add(SocialNetworkType.OK, PostWallPictures.GetLevelChampionPicture(SocialNetworkType.OK));
            postWallData.PictureSet.Add(SocialNetworkType.VK, PostWallPictures.GetLevelChampionPicture(SocialNetworkType.VK));
            
            postWallData.TitleSet.Add(SocialNetworkType.Facebook, postTitleEn);
            postWallData.TitleSet.Add(SocialNetworkType.OK, postTitleRu);
            postWallData.TitleSet.Add(SocialNetworkType.VK, postTitleRu);
            postWallData.AdditionalData.Add(AdditionalPostDataType.AppTitle, postAppTitle);

            // PostWallNoCallback takes no completion callback; the outcome is handled by the
            // OnPostFinished subscription made in Initialize.
            _postWallData = postWallData;
            _socialController.PostWallNoCallback(postWallData);
        }

        /// <summary>
        /// Closes the window whether or not the post succeeded; only a successful post sends the
        /// wall-post analytics event.
        /// </summary>
        private void OnPostFinished(bool result, PostWallData data)
        {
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

        /// <summary>
        /// Checks run in order: no internet opens the NoInternet window; no logged-in network opens
        /// the auth window, with OnLoginFinished as its callback and the last used network type;
        /// otherwise the result is shared straight away.
        /// </summary>
        private void ShareButtonClick()
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (_socialController.GetCurrentType() != SocialNetworkType.None)
                {
                    Share();
                }
                else
                {
                    _windowsController.OpenWindow(WindowType.Auth, new Authorization.AuthWindowParams(OnLoginFinished,
                        Authorization.AuthWindowCallReason.WinGame, UserDataHolder.GetLastSocialType()));
                }
            }
            else
            {
                _windowsController.OpenWindow(WindowType.NoInternet, null);
            }
        }

        /// <summary>
        /// A failed login leaves the window as it is. On success the share button is swapped for
        /// the spinner and friends' best scores for this level are requested; the handler is
        /// attached before the request so that the result is not missed.
        /// </summary>
        private void OnLoginFinished(bool isSuccess)
        {
            if (isSuccess)
            {
                ShowShareButton(false);
                _socialController.OnGetFriendsBestScore += GetFriendsBestScoreFinished;
                _socialController.GetFriendsBestScore(_gameParams.Season, _gameParams.Level);
            }
        }
        
        /// <summary>
        /// Runs when friends' scores arrive. It restores the button, detaches itself so later
        /// results are ignored, and asks a new ChampionChecker whether the player still leads the
        /// level. If so, it shares, or opens NoInternet when offline; if not, it closes through the
        /// close-button path.
        /// </summary>
        private void GetFriendsBestScoreFinished(FriendsBestScore score)
        {
            ShowShareButton(true);
            _socialController.OnGetFriendsBestScore -= GetFriendsBestScoreFinished;
            var checker = _instantiator.Instantiate<ChampionChecker>();
            if (checker.IsChampion(_gameParams.Season, _gameParams.Level, _gameParams.LevelType))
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

        /// <summary>
        /// The share button and the spinner are always shown opposite each other.
        /// </summary>
        private void ShowShareButton(bool value)
        {
            _shareButton.SetActive(value);
            _spinner.SetActive(!value);
        }

        private void CloseWindow()
        {
            // Detaches the friends-score handler in case the window closes while that request is
            // pending; removing a handler that is not attached does nothing.
            _socialController.OnGetFriendsBestScore -= GetFriendsBestScoreFinished;
            MapEntryMode entryModel = MapEntryMode.None;
            // The map starts the next level only for a normal level that is exactly one below the
            // opened level, in the opened season. For example, with level 5 opened in season 2,
            // playing level 4 in season 2 gives MoveToNextLevelAndStart, while replaying level 2
            // gives None.
            if (_gameParams.LevelType == LevelType.Normal &&
                _gameParams.Level == UserDataHolder.GetOpenedLevel().OpenedLevel - 1 &&
                _gameParams.Season == UserDataHolder.GetOpenedLevel().OpenedSeason)
            {
                entryModel = MapEntryMode.MoveToNextLevelAndStart;
            }
            // The map also receives the played level, season and type as the last played level.
            _scenesController.LoadScene(SceneId.Map, new MapParams(entryModel, SceneId.Game,
                new MapParams.LastPlayedLevelData(_gameParams.Level, _gameParams.Season, _gameParams.LevelType)));
        }
    }
}
