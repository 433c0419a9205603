/*
 * Shared base for the menu-scene controllers. It holds the injected models, loader, starter and
 * signals. Its Initialize and Dispose do nothing, so each subclass chooses its own subscriptions.
 * LeaveMenuScene picks the next scene: a player who has neither completed nor tried classic level
 * 0,0 goes straight into that match-3 level, anyone else to the classic map opened from the menu.
 * Without a social login, that choice waits behind the auth window.
 */
using System;
using Configs;
using Map;
using Match3;
using Match3Starting;
using Match3.SeasonsLoading.Classic;
using Match3.Worlds.LevelInfo.ClassicWorld.Normal;
using Models.Roots.Players.Other;
using Models.Roots.Players.Progress.Main;
using Models.Roots.Players.Social;
using Scenes;
using Scenes.Signals;
using SocialNetworks;
using Windows;
using Windows.Auth;
using Zenject;
using Windows.Mail;

namespace Menu
{
    public abstract class MenuScene : IInitializable, IDisposable
    {
        protected readonly Match3Starter _match3Starter;
        protected readonly SocialModel _socialModel;
        protected readonly MainProgressModel _mainProgressModel;
        protected readonly ClassicSeasonsLoader _classicSeasonsLoader;
        protected readonly VersionCheckingModel _versionCheckingModel;
        protected readonly SceneReadyToShow _sceneReadyToShow;

        /// <summary>
        /// Not readonly because subclasses use += and -= on it, and compound assignment needs an
        /// assignable field.
        /// </summary>
        protected Signals.PlayButtonHasBeenClicked _playButtonHasBeenClicked;

        protected MenuScene(Match3Starter match3Starter, SocialModel socialModel, MainProgressModel mainProgressModel, ClassicSeasonsLoader classicSeasonsLoader, VersionCheckingModel versionCheckingModel, SceneReadyToShow sceneReadyToShow, Signals.PlayButtonHasBeenClicked playButtonHasBeenClicked)
        {
            _match3Starter = match3Starter;
            _socialModel = socialModel;
            _mainProgressModel = mainProgressModel;
            _classicSeasonsLoader = classicSeasonsLoader;
            _versionCheckingModel = versionCheckingModel;
            _sceneReadyToShow = sceneReadyToShow;
            _playButtonHasBeenClicked = playButtonHasBeenClicked;
        }

        public virtual void Initialize()
        {
        }

        public virtual void Dispose()
        {
        }

        protected void LeaveMenuScene()
        {
            Action callback = () =>
            {
                // Progress is read when the callback runs, which may be after the auth window, not
                // when LeaveMenuScene was called.
                var levelProgress = _mainProgressModel.GetClassicLevel(0, 0);
                if (!levelProgress.IsCompleted && levelProgress.LevelTryCount == 0)
                {
                    var levelInfo = new ClassicLevelInfo(0, 0);
                    _match3Starter.StartMatch3(Match3Origin.Classic, levelInfo);
                }
                else
                    ScenesManager.LoadScene(SceneId.Map, new MapParams(SceneId.Menu, MapStartMode.Classic));
            };
            if (_socialModel.IsLogined())
            {
                callback();
                return;
            }
            // The same callback is handed to the auth window, so the scene choice happens only
            // through that window.
            WindowsManager.OpenWindow(WindowId.Auth, new AuthWindowParams(SocialLoginOrigin.Menu, false, callback));
        }
    }
}
