/*
 * Ranks the player of the level just played against friends and offers a wall post. Initialize
 * reads the game scene's parameters and the level task, builds a three-entry top list from the
 * player, cached friend scores and placeholder entries, and sends a screen-view event. Share
 * builds per-network post texts, links and pictures and hands them to the social controller;
 * OnPostFinished, subscribed while the window is open, then closes the window. Closing by either
 * path loads the map scene, starting the next level when the played level was the latest opened
 * one.
 */
using System.Collections.Generic;
using UnityEngine;
using TreasureHunter.Core;
using Events;
using System;
using Zenject;

namespace Windows
{
    public class ChampionWindow : BaseWindow
    {
        #region Unity Inspector fields
        public TopController TopController;
        #endregion

        #region Zenject fields
        [Inject]
        private ISocialController _socialController;
        [Inject]
        private ILevelLoadingController _levelLoadingController;
        [Inject]
        private SceneParamsRepository _sceneParamsRepository;
        [Inject]
        private IScenesController _scenesController;
        [Inject]
        private IAnalyticsController _analyticsController;
        #endregion

        #region Private fields

        /// <summary>
        /// Season, level and level type of the game just played; used for scores, the top list, the
        /// share text and the map entry mode.
        /// </summary>
        private GameParams _gameParams;
        private TaskData _levelTask;
        private PostWallData _postWallData;
        #endregion

        #region Init / De-init

        public override void Initialize(BaseWindowParams @params)
        {
            _socialController.OnPostFinished += OnPostFinished;
            base.Initialize(@params);
            SoundController.Play(SoundType.WindowAfterWin);
            _gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
            _levelTask = _levelLoadingController.GetTaskForLevel(_gameParams.Season, _gameParams.Level, _gameParams.LevelType);
            SetupTop();
            _analyticsController.SendLevelChampionScreenViewEvent();
        }

        public override void OnClose()
        {
            _socialController.OnPostFinished -= OnPostFinished;
            base.OnClose();
        }
        #endregion

        #region Setup методы

        /// <summary>
        /// The player always takes one slot; the loop fills two more from the cached friends' best
        /// scores in cache order, using placeholders where fewer than two rows exist, then the list
        /// is sorted highest score first. Example: with one cached friend, slot 0 is that friend
        /// and slot 1 a placeholder worth the level's gold score.
        /// </summary>
        private void SetupTop()
        {
            var topPersonsData = new List<TopPersonData>();
            var playerData = GetPlayerData();
            topPersonsData.Add(playerData);
            var friendsBestScore = _socialController.GetFriendsBestScoreCache(_gameParams.Season, _gameParams.Level);
            int i = 0;
            for (int k = 0; k <= 2 - 1; k++)
            {
                // A null cache, null level info or too few rows all fall back to a placeholder.
                bool dbRowExists = friendsBestScore != null && friendsBestScore.LevelInfo != null && i < friendsBestScore.LevelInfo.Count;
                if (dbRowExists)
                {
                    var friendData = GetFriendData(friendsBestScore.LevelInfo[i].Uid, friendsBestScore.LevelInfo[i].Score);
                    topPersonsData.Add(friendData);
                }
                else
                {
                    var dummyData = GetDummyData(i);
                    topPersonsData.Add(dummyData);
                }
                i++;
            }

            topPersonsData.Sort((x, y) => y.Score.CompareTo(x.Score));
            TopController.Initialize(topPersonsData);
        }

        private TopPersonData GetPlayerData()
        {
            var playerData = new TopPersonData();
            playerData.PersonType = TopPersonType.Player;
            // The score comes from saved user data; name, id and picture stay unset when no social
            // profile is cached.
            playerData.Score = UserDataHolder.GetScoreForLevel(_gameParams.Season, _gameParams.Level, _gameParams.LevelType);
            var profile = _socialController.GetCurrentCashedSocialProfile();
            if (profile != null)
            {
                playerData.Name = profile.Name;
                playerData.Id = profile.Uid;
                playerData.PictureUrl = profile.PictureUrl;

            }
            return playerData;
        }

        private TopPersonData GetFriendData(string id, int score)
        {
            var friendData = new TopPersonData();
            friendData.PersonType = TopPersonType.Friend;
            friendData.Score = score;

            var profile = _socialController.GetFriendSocialProfile(id);
            // Without a profile for the uid, the entry keeps only its score.
            if (profile != null)
            {
                friendData.Name = profile.Name;
                friendData.Id = profile.Uid;
                friendData.PictureUrl = profile.PictureUrl;
            }
            return friendData;
        }

        private TopPersonData GetDummyData(int index)
        {
            var dummyData = new TopPersonData();
            dummyData.PersonType = TopPersonType.Dummy;
            // Placeholder 0 takes the level's silver score, any later one its gold score.
            dummyData.Score = index != 0 ? _levelTask.Gold : _levelTask.Silver;
            return dummyData;
        }
        #endregion

        #region Share
        private void Share()
        {
            Resources.UnloadUnusedAssets();
            // Levels are numbered 20 per season from 1: season 1, level 4 gives 1 * 20 + 4 + 1 =
            // 25.
            int levelNumber = _gameParams.Season * 20 + _gameParams.Level + 1;
            int score = UserDataHolder.GetScoreForLevel(_gameParams.Season, _gameParams.Level, _gameParams.LevelType);
            string message = LanguageController.GetText(LangElement.PostChampionMessage);
            string pic = PostWallPictures.GetLevelChampionPicture(_socialController.GetCurrentType());
            // The default title uses the RU text, formatted with level number and score like the
            // per-network titles.
            string appTitle = LanguageController.GetText(LangElement.PostChampionTitle, LangType.RU);
            appTitle = string.Format(appTitle, levelNumber, score);

            // Facebook gets the EN message and title, OK and VK the RU ones.
            string messageForFacebook = LanguageController.GetText(LangElement.PostChampionMessage, LangType.EN);
            string messageForOkVk = LanguageController.GetText(LangElement.PostChampionMessage, LangType.RU);

            var titleForFacebookString = LanguageController.GetText(LangElement.PostChampionTitle, LangType.EN);
            var titleForOkVkString = LanguageController.GetText(LangElement.PostChampionTitle, LangType.RU);

            var titleForFacebook = string.Format(titleForFacebookString, levelNumber, score);
            var titleForOkVk = string.Format(titleForOkVkString, levelNumber, score);


            // Each network gets its own link, message, picture and title in the sets below,
            // besides these defaults.
            var postWallData = new PostWallData(message, appTitle, "https://apps.facebook.com/example-app", pic);

            postWallData.LinkSet.Add(SocialNetworkType.Facebook, "https://apps.facebook.com/example-app");
            postWallData.LinkSet.Add(SocialNetworkType.OK, "http://ok.ru/game/example-app");
            postWallData.LinkSet.Add(SocialNetworkType.VK, "https://vk.com/example_app");

            postWallData.MessageSet.Add(SocialNetworkType.Facebook, messageForFacebook);
            postWallData.MessageSet.Add(SocialNetworkType.OK, messageForOkVk);
            postWallData.MessageSet.Add(SocialNetworkType.VK, messageForOkVk);

            postWallData.PictureSet.Add(SocialNetworkType.Facebook, PostWallPictures.GetLevelChampionPicture(SocialNetworkType.Facebook));
            postWallData.PictureSet.Add(SocialNetworkType.OK, PostWallPictures.GetLevelChampionPicture(SocialNetworkType.OK));
            postWallData.PictureSet.Add(SocialNetworkType.VK, PostWallPictures.GetLevelChampionPicture(SocialNetworkType.VK));

            postWallData.TitleSet.Add(SocialNetworkType.Facebook, titleForFacebook);
            postWallData.TitleSet.Add(SocialNetworkType.OK, titleForOkVk);
            postWallData.TitleSet.Add(SocialNetworkType.VK, titleForOkVk);

            postWallData.AdditionalData.Add(AdditionalPostDataType.AppTitle, appTitle);

            _postWallData = postWallData;
            _socialController.PostWallNoCallback(postWallData);
        }

        /// <summary>
        /// Sends the post analytics event only on success; the window closes either way.
        /// </summary>
        private void OnPostFinished(bool result, PostWallData data)
        {
            if (result)
            {
                _analyticsController.SendLevelChampionWallPost();

            }
                CloseWindow();
        }


        #endregion

        /// <summary>
        /// Closing by button goes through CloseWindow, so the map scene loads just as after a post.
        /// </summary>
        protected override void CloseButtonClick()
        {
            CloseWindow();
        }

        #region UnityInspector methods
        private void ShareButtonClick()
        {
            Share();
        }

        #endregion

        /// <summary>
        /// Loads the map after closing; the entry mode starts the next level only for a regular
        /// level one below the opened level in the opened season. Example: opened season 2, level 5
        /// and a played regular level 4 of season 2 give MoveToNextLevelAndStart, anything else
        /// None.
        /// </summary>
        private void CloseWindow()
        {
            _windowsController.CloseWindow(WindowType.Champion,true);
            var entryMode = MapEntryMode.None;
            if (_gameParams.LevelType == LevelType.Regular && _gameParams.Level == (UserDataHolder.GetOpenedLevel().OpenedLevel - 1) && _gameParams.Season == UserDataHolder.GetOpenedLevel().OpenedSeason)
            {
                entryMode = MapEntryMode.MoveToNextLevelAndStart;
            }
            _scenesController.LoadScene(SceneId.Map, new MapParams(entryMode, SceneId.Game));
        }
    }
}
