/*
 * Menu-scene controller bound on the Gameroom platform. Rather than waiting for a play click, it
 * logs in to Fb from the menu. After each failed response it waits one second and tries again. It
 * leaves the menu once a sync process reports finished. As in the classic scene, a player who has
 * neither completed nor tried classic level 0,0 has season 0 loaded before the first login
 * attempt.
 */
using System.Collections;
using SelmeTo.Syncronization;
using JetBrains.Annotations;
using Match3.SeasonsLoading.Classic;
using Match3Starting;
using Models.Roots.Players.Other;
using Models.Roots.Players.Progress.Main;
using Models.Roots.Players.Social;
using Scenes.Signals;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using Utils.Extensions.Coroutines;
using Windows.Mail;
using UnityEngine;
using Windows;
using Response = SocialNetworks.Adapters.SocialUtils.Response;

namespace Menu
{
    [UsedImplicitly]
    public class GameroomMenuScene : MenuScene
    {
        private readonly ISocialLoginer _socialLoginer;
        private SyncProcessHasBeenFinished _syncProcessHasBeenFinished;

        public GameroomMenuScene(Match3Starter match3Starter, SocialModel socialModel, MainProgressModel mainProgressModel, ClassicSeasonsLoader classicSeasonsLoader, VersionCheckingModel versionCheckingModel, SceneReadyToShow sceneReadyToShow, Signals.PlayButtonHasBeenClicked playButtonHasBeenClicked, ISocialLoginer socialLoginer, SyncProcessHasBeenFinished syncProcessHasBeenFinished) : base(match3Starter, socialModel, mainProgressModel, classicSeasonsLoader, versionCheckingModel, sceneReadyToShow, playButtonHasBeenClicked)
        {
            _socialLoginer = socialLoginer;
            _syncProcessHasBeenFinished = syncProcessHasBeenFinished;
        }

        public override void Initialize()
        {
            base.Initialize();
            _syncProcessHasBeenFinished += OnSyncProcessHasBeenFinished;
            var levelProgress = _mainProgressModel.GetClassicLevel(0, 0);
            if (!levelProgress.IsCompleted && levelProgress.LevelTryCount == 0)
                _classicSeasonsLoader.LoadClassicSeasonAsync(0, Login);
            else
                Login();
        }

        public override void Dispose()
        {
            base.Dispose();
            _syncProcessHasBeenFinished -= OnSyncProcessHasBeenFinished;
        }

        private void Login()
        {
            _socialLoginer.Login(SocialNetworkId.Fb, SocialLoginOrigin.Menu, response =>
            {
                // Retrying goes through WaitAndLogin, which calls Login again after the pause;
                // there is no cap on attempts, so failures keep looping every second.
                if (!response.IsSuccess)
                    WaitAndLogin().Execute(ExecutingSpace.Global);
            });
        }

        private IEnumerator WaitAndLogin()
        {
            yield return new WaitForSeconds(1);
            Login();
        }

        private void OnSyncProcessHasBeenFinished(Response response)
        {
            // The response is not inspected, so any finished sync, successful or not, leaves the
            // menu.
            LeaveMenuScene();
        }
    }
}
