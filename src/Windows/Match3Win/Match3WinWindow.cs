/*
 * Drives the win screen shown after a classic level is won. Setup fills the title, progress and
 * best-scores panels. It also restores the share toggle from the saved Match3WinWindowModel, and
 * toggling writes the choice back. Next can first post a wall message, then closes the window. It
 * then either opens the rate-app window or loads the map so the next level starts. Replay restarts
 * the same level with the stored model. The close button returns to the map without starting a
 * level.
 */
using Localizations;
using Match3Starting;
using Models.Roots.Players.Other;
using Models.Roots.Players.Social;
using Models.Roots.Players.Windows.Match3Win;
using Scenes;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using SocialNetworks.Modules.WallPoster;
using TMPro;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using Windows.Modules.BestScoresPanels;
using Windows.Modules.Progress;
using Zenject;

namespace Windows.Match3Win
{
    public class Match3WinWindow : ParameterizedWindow<Match3WinWindowParams>
    {
        [Inject] private readonly Match3Starter _match3Starter;
        [Inject] private readonly Match3WinWindowModel _match3WinWindowModel;
        [Inject] private readonly SocialModel _socialModel;
        [Inject] private readonly ISocialWallPoster _socialWallPoster;
        [Inject] private readonly OtherModel _otherModel;

        [SerializeField] private ProgressPanel _progressPanel;
        [SerializeField] private tk2dUIItem _nextButtonUiItem;
        [SerializeField] private tk2dUIItem _replayButtonUiItem;
        [SerializeField] private TextMeshPro _windowTitleTextMesh;
        [SerializeField] private BestScoresPanel _bestScoresPanel;
        [SerializeField] private tk2dUIToggleButton _shareToggle;

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);

            _nextButtonUiItem.OnClick += OnNextButtonClick;
            _replayButtonUiItem.OnClick += OnReplayButtonClick;
            _shareToggle.OnToggle += OnShareToggle;

            // The level number is shown one-based: ThroughLevelNumber 4 is displayed as 5.
            _windowTitleTextMesh.text = Localization
                .GetString(LocalizationStringId.WinWindowTitle).FormatString(_params.ClassicLevelInfo.ThroughLevelNumber + 1);

            _progressPanel.Setup(_params.ClassicLevelInfo);
            _bestScoresPanel.Setup(_params.ClassicLevelInfo);

            // The toggle starts in the state the player last chose, because OnShareToggle saves
            // each change to the model.
            _shareToggle.IsOn = _match3WinWindowModel.IsShareOn;
        }

        public override void Teardown()
        {
            base.Teardown();

            _nextButtonUiItem.OnClick -= OnNextButtonClick;
            _replayButtonUiItem.OnClick -= OnReplayButtonClick;
            _shareToggle.OnToggle -= OnShareToggle;
        }

        protected override void OnCloseButtonClick()
        {
            base.OnCloseButtonClick();
            // Closing goes back to the map with MoveButDontStartLevel, while Next uses
            // MoveAndStartLevel.
            ScenesManager.LoadScene(SceneId.Map, new Map.MapParams(SceneId.Match3, Map.MapStartMode.MoveButDontStartLevel, _params.ClassicLevelInfo));
        }

        private void OnNextButtonClick()
        {
            // The post-share work is kept in a local function so it can run either right away or
            // as the wall-post completion callback.
            void Callback()
            {
                void LoadMap() => ScenesManager.LoadScene(SceneId.Map, new Map.MapParams(SceneId.Match3, Map.MapStartMode.MoveAndStartLevel, _params.ClassicLevelInfo));
                 
                CloseThisWindow().Then(() =>
                {
                    // The rate prompt appears only when the rate button was never pressed and the
                    // raw LevelNumber, not ThroughLevelNumber, equals 19.
                    if (_otherModel.RateButtonWasPressed == false && _params.ClassicLevelInfo.LevelNumber == 19)
                    {
                        // The rate window receives LoadMap, so the map still loads after that
                        // window is done.
                        WindowsManager.OpenWindow(WindowId.RateApp, new RateApp.RateAppWindowParams(LoadMap));
                    }
                    else
                    {
                        LoadMap();
                    }
                });

            }

            // A post is made only if the player is logged in to a social network and has sharing
            // switched on; otherwise navigation runs at once.
            if (_socialModel.IsLogined() && _shareToggle.IsOn)
            {
                Share(Callback);
            }
            else
            {
                Callback();
            }
        }

        private void OnReplayButtonClick()
        {
            // The replay starts with Win as its origin and the params' model before this window is
            // closed, and the close is not awaited.
            _match3Starter.StartMatch3(Match3.Match3Origin.Win, _params.ClassicLevelInfo, _params.LevelModel);
            CloseThisWindow();
        }

        private void OnShareToggle(tk2dUIToggleButton toggle)
        {
            _match3WinWindowModel.IsShareOn = toggle.IsOn;
            // Marks the model as changed after updating the flag.
            _match3WinWindowModel.SetDirty();
        }

        private void Share(System.Action callback)
        {
            // Shown one-based, matching the window title.
            int levelNumber = _params.ClassicLevelInfo.ThroughLevelNumber + 1;
            string message = Localization.GetString(LocalizationStringId.PostWinLevelMessage);
            string picture =
                PostWallPictures.GetLevelCompleteCommonPicture(_socialModel.SocialNetworkId);

            string titleRu = Localization.GetString(LanguageId.Ru, LocalizationStringId.PostWinLevelTitle);
            // This title is built from the Russian string and is used as both the default post
            // title and the AppTitle extra data.
            string titleFb = string.Format(titleRu, levelNumber);

            string messageEn = Localization.GetString(LanguageId.En, LocalizationStringId.PostWinLevelMessage);
            string messageRu = Localization.GetString(LanguageId.Ru, LocalizationStringId.PostWinLevelMessage);

            string titleEn = Localization.GetString(LanguageId.En, LocalizationStringId.PostWinLevelTitle);
            // Facebook gets the English title through TitleSet, which overrides the default title
            // for that network.
            string titleEngFb = string.Format(titleEn, levelNumber);

            // The constructor sets the defaults: the current-language message, the Russian-based
            // title, a link and the picture for the current network. The per-network sets below
            // then give each network its own link, message and picture.
            var data = new PostWallData(message, titleFb, "https://apps.facebook.com/examplegame", picture);

            data.LinkSet.Add(SocialNetworkId.Fb, "https://apps.facebook.com/examplegame");
            data.LinkSet.Add(SocialNetworkId.Ok, "http://ok.ru/game/examplegame");
            data.LinkSet.Add(SocialNetworkId.Vk, "https://vk.com/example_game");

            data.TitleSet.Add(SocialNetworkId.Fb, titleEngFb);
            data.MessageSet.Add(SocialNetworkId.Fb, messageEn);
            data.MessageSet.Add(SocialNetworkId.Ok, messageRu);
            data.MessageSet.Add(SocialNetworkId.Vk, messageRu);


            data.PictureSet.Add(SocialNetworkId.Fb,
                PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkId.Fb));
            data.PictureSet.Add(SocialNetworkId.Ok,
                PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkId.Ok));
            data.PictureSet.Add(SocialNetworkId.Vk,
                PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkId.Vk));

            data.AdditionalData.Add(AdditionalPostDataType.AppTitle, titleFb);
            
            // The response is not examined: the callback runs on any reply, so navigation
            // continues whether or not the post succeeded.
            _socialWallPoster.PostWall(data, response => { callback.Invoke(); });
        }
    }
}
