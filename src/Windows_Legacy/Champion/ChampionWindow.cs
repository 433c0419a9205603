/*
 * Shows a three-row leaderboard after a level. The rows hold the player's saved best score and two
 * friends from the social cache, with star thresholds filling any missing friend rows, sorted
 * highest first. Closing, by button or after a social post finishes, reloads the map. The map is
 * asked to move on and start the next level when the played level sits just before the current
 * progress point. Sharing needs network. Without a social login it opens the auth window; after a
 * successful login it fetches friends' scores, checks the championship again, and then either
 * shares or closes.
 */
using System.Collections.Generic;
using SelmeTo.BestScores.Data;
using Analytics_Legacy.Core;
using Analytics_Legacy.Main;
using Legacy;
using Scenes;
using UnityEngine;
using Zenject;

namespace Windows_Legacy.Champion
{
    public class ChampionWindow : BaseWindow
    {
        [Inject] private Social_Legacy.ISocialController _socialController;
        [Inject] private ILevelLoader _levelLoader;
        [Inject] private IMainAnalyticsController _mainAnalyticsController;
        [Inject] private IInstantiator _instantiator;

        [SerializeField] private TopController _topController;
        [SerializeField] private GameObject _shareButton;
        [SerializeField] private GameObject _spinner;
        
        /// <summary>
        /// Read from the Match3 scene params in Initialize; its season, level and level type drive
        /// every lookup here.
        /// </summary>
        private Game_Legacy.GameParams _gameParams;
        /// <summary>
        /// Star thresholds for the level, used only as the scores of dummy rows.
        /// </summary>
        private Match3.Models.Seasons.Levels.Stars.StarsModel _stars;
        private SocialNetworks.Adapters.SocialUtils.PostWallData _postWallData;

        public override void Initialize(BaseWindowParams @params)
        {
            _socialController.OnPostFinished += OnPostFinished;

            base.Initialize(@params);

            _gameParams = Scenes_Legacy.SceneParamsHolder.GetParams<Game_Legacy.GameParams>(SceneId.Match3);
            // Stars must be loaded before SetupTop, which reads them for dummy rows.
            _stars = _levelLoader.GetStarsForLevel(_gameParams.Season, _gameParams.Level, _gameParams.LevelType);

            SetupTop();

            _mainAnalyticsController.SendLevelChampionScreenViewEvent();
            Sounds.SoundsPlayer.Play(Sounds.SoundId.Champion);
        }

        public override void OnClose()
        {
            _socialController.OnPostFinished -= OnPostFinished;

            base.OnClose();
        }

        private void SetupTop()
        {
            List<TopPersonData> dataList = new List<TopPersonData>();

            TopPersonData playerData = GetPlayerData();
            dataList.Add(playerData);

            BestScoresData scores = _socialController.GetFriendsBestScoreCache(_gameParams.Season, _gameParams.Level);

            // Always adds two rows after the player, giving three entries; for example, one cached
            // friend gives the player, that friend, and a dummy at the third-star score.
            for (int i = 0; i < 2; i++)
            {
                // A null cache, a null list or a list shorter than the index all fall back to a
                // dummy row.
                bool isExistsFriendData = scores != null && scores.BestScores != null && i < scores.BestScores.Count;

                if (isExistsFriendData)
                {
                    TopPersonData friendData = GetFriendData(scores.BestScores[i].Uid,
                        scores.BestScores[i].Score);
                    dataList.Add(friendData);
                }
                else
                {
                    TopPersonData dummyData = GetDummyData(i);
                    dataList.Add(dummyData);
                }
            }

            // Parameters are swapped in the lambda, so this sorts by score in descending order;
            // for example, 500, 1200, 800 becomes 1200, 800, 500.
            dataList.Sort((y, x) => x.Score.CompareTo(y.Score));

            _topController.Initialize(dataList);
        }

        private TopPersonData GetPlayerData()
        {
            // The window opens only after a normal level, so the player's Score is that level's saved best.
            var data = new TopPersonData();
            data.PersonType = TopPersonType.Player;
            data.Score = Models.Model.Root.Player.Progress.MainProgress.GetClassicLevel(_gameParams.Season, _gameParams.Level).Score;

            // Name, id and picture stay unset when no cached profile exists; only the score is
            // always filled.
            var profile = _socialController.GetCurrentCashedSocialProfile();

            if(profile != null)
            {
                data.Name = profile.Name;
                data.Id = profile.Uid;
                data.PictureUrl = profile.PictureUrl;
            }
            
            return data;
        }

        private TopPersonData GetFriendData(string id, int score)
        {
            var data = new TopPersonData();
            data.PersonType = TopPersonType.Friend;
            data.Score = score;
            
            var profile = _socialController.GetFriendSocialProfile(id);
            
            if(profile != null)
            {
                data.Name = profile.Name;
                data.Id = profile.Uid;
                data.PictureUrl = profile.PictureUrl;
            }
            
            return data;
        }

        private TopPersonData GetDummyData(int index)
        {
            var data = new TopPersonData();
            data.PersonType = TopPersonType.Dummy;
            // Index 0 uses the second-star score and index 1 the third-star score.
            data.Score = index == 0 ? _stars.SecondStarScore : _stars.ThirdStarScore;
            
            return data;
        }

        private void Share()
        {
            Resources.UnloadUnusedAssets();
            
            string message = Languages.Localization.GetText(LocalizationStringId.PostChampionMessage);
            string picture = PostWallPictures.GetLevelChampionPicture(_socialController.GetCurrentType());
            string titleRu = Languages.Localization.GetText(LocalizationStringId.PostChampionTitle, Localizations.LanguageId.Ru);
            string messageEn = Languages.Localization.GetText(LocalizationStringId.PostChampionMessage, Localizations.LanguageId.En);
            string messageRu = Languages.Localization.GetText(LocalizationStringId.PostChampionMessage, Localizations.LanguageId.Ru);
            string titleEn = Languages.Localization.GetText(LocalizationStringId.PostChampionTitle, Localizations.LanguageId.En);
            string captionRu = Languages.Localization.GetText(LocalizationStringId.PostChampionTitle, Localizations.LanguageId.Ru);
        }

        private void OnPostFinished(bool result, SocialNetworks.Adapters.SocialUtils.PostWallData data)
        {
            // Analytics are sent only for a successful post, but the window closes on either
            // result.
            if (result)
            {
                _mainAnalyticsController.SendLevelChampionWallPost();
            }

            CloseWindow();
        }

        /// <summary>
        /// Routes the close button to CloseWindow, which leaves through a map scene load.
        /// </summary>
        protected override void CloseButtonClick()
        {
            CloseWindow();
        }

        private void ShareButtonClick()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                WindowsManager.OpenWindow(WindowType.NoInternet);
                return;
            }

            // A network id other than None is treated as logged in, so sharing goes ahead;
            // otherwise login comes first and the flow continues in OnLoginFinished.
            if(_socialController.GetCurrentType() != SocialNetworks.SocialNetworkId.None)
            {
                Share();
            }
            else
            {
                WindowsManager.OpenWindow(WindowType.Auth, new Authorization.AuthWindowParams(
                    new System.Action<bool>(OnLoginFinished),
                    Authorization.AuthWindowCallReason.WinGame,
                    Models.Model.Root.Player.Social.LastSocialNetworkId));
            }
        }

        private void OnLoginFinished(bool isSuccess)
        {
            if (!isSuccess)
            {
                return;
            }

            // Shows the spinner while friends' scores load. The handler is subscribed before the
            // request so that a result raised during the call is still caught.
            ShowShareButton(false);
            _socialController.OnGetFriendsBestScore += GetFriendsBestScoreFinished;
            
            _socialController.GetFriendsBestScore(_gameParams.Season, _gameParams.Level);
        }

        private void GetFriendsBestScoreFinished(BestScoresData scoresData)
        {
            ShowShareButton(true);
            // Unsubscribed at once so a later score update cannot run the sharing flow again.
            _socialController.OnGetFriendsBestScore -= GetFriendsBestScoreFinished;
            
            // Built through the injector, which supplies the checker's constructor dependencies
            // from the container.
            ChampionChecker championShipChecker = _instantiator.Instantiate<ChampionChecker>();
            
            if (championShipChecker.IsChampion(_gameParams.Season, _gameParams.Level, _gameParams.LevelType))
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    WindowsManager.OpenWindow(WindowType.NoInternet);
                }
                else
                {
                    Share();
                }
            }
            else
            {
                // Not the champion once fresh scores are in, so the window leaves as if the close
                // button had been pressed.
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
            // Also removed here because the window can close while a score request started in
            // OnLoginFinished is still pending.
            _socialController.OnGetFriendsBestScore -= GetFriendsBestScoreFinished;
            
            var entryMode = Map_Legacy.MapEntryMode.None;
            var progress = Models.Model.Root.Player.Progress.MainProgress.GetProgressPoint();
            
            // Next-level mode applies only to a Default-type level exactly one before the progress
            // point. For example, progress at season 2 level 15 with season 2 level 14 played
            // matches; replaying level 10 returns with None.
            if (_gameParams.LevelType == LevelType.Default &&
                _gameParams.Season == progress.SeasonNumber &&
                _gameParams.Level == progress.LevelNumber - 1)
            {
                entryMode = Map_Legacy.MapEntryMode.MoveToNextLevelAndStart;
            }
            
            // Passes the played level so the map knows which level the player came from.
            Scenes_Legacy.ScenesManager_Legacy.LoadScene(
                SceneId.Map, 
                new Map_Legacy.MapParams(
                    entryMode, 
                    SceneId.Match3, 
                    new Map_Legacy.MapParams.LastPlayedLevelData(_gameParams.Level, _gameParams.Season, _gameParams.LevelType)));
        }
    }
}
