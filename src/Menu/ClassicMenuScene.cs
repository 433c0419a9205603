/*
 * Menu-scene controller bound on every platform other than Gameroom. On initialize it subscribes
 * to play clicks and version-check results, then fires scene-ready and applies the forced version.
 * If classic level 0,0 was never completed or tried, classic season 0 is loaded first. Each
 * version result opens the ForceUpdate window when the required version code exceeds this build's,
 * and closes it otherwise. A play click leaves through the base class's LeaveMenuScene.
 */
using System;
using Configs;
using JetBrains.Annotations;
using Match3.SeasonsLoading.Classic;
using Match3Starting;
using Models.Roots.Players.Other;
using Models.Roots.Players.Progress.Main;
using Models.Roots.Players.Social;
using Scenes.Signals;
using UnityEngine;
using VersionChecking.Signals;
using Windows;

namespace Menu
{
    [UsedImplicitly]
    public class ClassicMenuScene : MenuScene
    {
        private VersionHasBeenChecked _versionHasBeenChecked;

        public ClassicMenuScene(Match3Starter match3Starter, SocialModel socialModel, MainProgressModel mainProgressModel, ClassicSeasonsLoader classicSeasonsLoader, VersionCheckingModel versionCheckingModel, SceneReadyToShow sceneReadyToShow, Signals.PlayButtonHasBeenClicked playButtonHasBeenClicked, VersionHasBeenChecked versionHasBeenChecked) : base(match3Starter, socialModel, mainProgressModel, classicSeasonsLoader, versionCheckingModel, sceneReadyToShow, playButtonHasBeenClicked)
        {
            _versionHasBeenChecked = versionHasBeenChecked;
        }

        public override void Initialize()
        {
            _playButtonHasBeenClicked += OnPlayButtonHasBeenClicked;
            // Subscribing before the possible async season load means version results that arrive
            // during loading still reach CheckForceUpdate.
            _versionHasBeenChecked += CheckForceUpdate;
            var levelProgress = _mainProgressModel.GetClassicLevel(0, 0);
            Action callback = () =>
            {
                _sceneReadyToShow.Fire();
                // The value already held in the model is applied here too, so it takes effect even
                // if no further version signal fires.
                CheckForceUpdate(_versionCheckingModel.ForceVersion);
            };
            // A fresh player (level not completed, zero tries) gets season 0 loaded first, and the
            // callback runs after the load; everyone else gets it at once.
            if (!levelProgress.IsCompleted && levelProgress.LevelTryCount == 0)
            {
                _classicSeasonsLoader.LoadClassicSeasonAsync(0, callback);
            }
            else
            {
                callback();
            }
        }

        public override void Dispose()
        {
            _playButtonHasBeenClicked -= OnPlayButtonHasBeenClicked;
            _versionHasBeenChecked -= CheckForceUpdate;
        }

        private void OnPlayButtonHasBeenClicked()
        {
            LeaveMenuScene();
        }

        private static void CheckForceUpdate(int forceVersion)
        {
            // With forceVersion 120 and a build code of 118 the window opens; with 118 it closes.
            // The IsWindowOpened guards keep repeated results from opening it twice or closing a
            // closed window.
            if (forceVersion > Config.Build.MobileBundleVersionCode)
            {
                if (!WindowsManager.IsWindowOpened(WindowId.ForceUpdate))
                    WindowsManager.OpenWindow(WindowId.ForceUpdate);
            }
            else
            {
                if (WindowsManager.IsWindowOpened(WindowId.ForceUpdate))
                    WindowsManager.CloseWindow(WindowId.ForceUpdate);
            }
        }
    }
}
