/*
 * Drives a login dialog through four states (Unlogined, Process, Fail, Success) by swapping a
 * stage prefab under a parent transform and playing a matching skeleton animation. Setup
 * subscribes to four injected signals and starts in Unlogined. The login service's started and
 * finished signals then move the dialog to Process and on to Success or Fail. The stages' own
 * buttons fire signals back to retry a login or close the window. When auto-login is requested and
 * a previous login is recorded, Setup logs straight into the last used network, and Teardown
 * unsubscribes the same four handlers.
 */
using System;
using Models.Roots.Players.Social;
using SocialNetworks;
using SocialNetworks.Signals;
using UnityEngine;
using Utils;
using Windows.Auth.Signals;
using Zenject;

namespace Windows.Auth
{
    public class AuthWindow : ParameterizedWindow<AuthWindowParams>
    {
        [Inject] private readonly ISocialLoginer _socialLoginer;
        [Inject] private readonly SocialModel _socialModel;
        [Inject] private readonly AuthWindowStagesFactory _authWindowStagesFactory;
        [Inject] private readonly Analytics.IAnalyticsSender _analyticsSender;
        [Inject] private FailStageRepeatButtonHasBeenClicked _failStageRepeatButtonHasBeenClicked;
        [Inject] private SuccessStageOkButtonHasBeenClicked _successStageOkButtonHasBeenClicked;
        [Inject] private LoginProcessHasBeenStarted _loginProcessHasBeenStarted;
        [Inject] private LoginProcessHasBeenFinished _loginProcessHasBeenFinished;
        [SerializeField] private SkeletonAnimationWrapper _skeletonAnimationWrapper;
        [SerializeField] private Transform _stageParentTransform;

        /// <summary>
        /// Current stage instance. ChangeState destroys it before creating the next one, so at most
        /// one stage exists under the parent. Its AuthWindowState is read from the stage instance
        /// itself, not from the state passed to ChangeState.
        /// </summary>
        private AuthWindowStage _authWindowStage;
        /// <summary>
        /// Network of the most recent login start, kept so a later failure can show the network
        /// that was attempted.
        /// </summary>
        private SocialNetworkId _socialNetworkId;

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);
            _successStageOkButtonHasBeenClicked += OnSuccessStageOkButtonHasBeenClicked;
            _failStageRepeatButtonHasBeenClicked += OnFailStageRepeatButtonHasBeenClicked;
            _loginProcessHasBeenStarted += OnLoginProcessHasBeenStarted;
            _loginProcessHasBeenFinished += OnLoginProcessHasBeenFinished;
            // The subscriptions above come before the Login call below, so a started or finished
            // signal it raises reaches this window.
            ChangeState(AuthWindowState.Unlogined);
            _analyticsSender.SendEventAsync(() => new Analytics.Main.Events.Social.AuthWindowScreenView(_params.Origin));
            if (_params.AutoLogin && _socialModel.WasLogined())
            {
                // The response callback is empty; the window reacts to the outcome only through
                // the login signals.
                _socialLoginer.Login(_socialModel.LastSocialNetworkId, _params.Origin, response => { });
            }
        }

        public override void Teardown()
        {
            base.Teardown();
            _successStageOkButtonHasBeenClicked -= OnSuccessStageOkButtonHasBeenClicked;
            _failStageRepeatButtonHasBeenClicked -= OnFailStageRepeatButtonHasBeenClicked;
            _loginProcessHasBeenStarted -= OnLoginProcessHasBeenStarted;
            _loginProcessHasBeenFinished -= OnLoginProcessHasBeenFinished;
            // Registers a close callback that forwards to the caller's OnClose when one was given.
            SetOnCloseCallback(() =>
            {
                _params.OnClose?.Invoke();
            });
        }

        protected override void OnCloseButtonClick()
        {
            // The close button does nothing while the current stage reports Process.
            if (_authWindowStage.AuthWindowState == AuthWindowState.Process)
            {
                return;
            }
            base.OnCloseButtonClick();
        }

        private void OnSuccessStageOkButtonHasBeenClicked()
        {
            CloseThisWindow();
        }

        private void OnFailStageRepeatButtonHasBeenClicked(SocialNetworkId socialNetworkId)
        {
            _socialLoginer.Login(socialNetworkId, _params.Origin, response => { });
        }

        private void OnLoginProcessHasBeenStarted(SocialNetworkId socialNetworkId)
        {
            _socialNetworkId = socialNetworkId;
            ChangeState(AuthWindowState.Process, new StateParams(socialNetworkId));
        }

        private void OnLoginProcessHasBeenFinished(SocialNetworks.Adapters.SocialUtils.Response response)
        {
            // A response code of 10 shows Success with the social model's current network. Any
            // other code shows Fail with the network remembered at start; for example, an Fb login
            // returning code 3 shows the Fail stage with the Fb icon.
            if (response.Code == 10)
            {
                ChangeState(AuthWindowState.Success, new StateParams(_socialModel.SocialNetworkId));
                return;
            }
            ChangeState(AuthWindowState.Fail, new StateParams(_socialNetworkId));
        }

        /// <summary>
        /// Destroys the old stage and instantiates the prefab for the new state through the
        /// factory. It parents the stage under the stage transform at local origin and unit scale,
        /// passes it the params, then plays the state's animation without looping. Unlogined is set
        /// up with null params.
        /// </summary>
        private void ChangeState(AuthWindowState state, Utils.State.IStateParams windowStateParams = null)
        {
            if (_authWindowStage != null)
            {
                _authWindowStage.Destroy();
            }
            _authWindowStage = _authWindowStagesFactory.Create(new AuthWindowViewStagesFactoryParams(state));
            _authWindowStage.transform
                .UnderTransform(_stageParentTransform)
                .ToLocalZero()
                .ToOneScale();
            _authWindowStage.Setup(windowStateParams);
            _skeletonAnimationWrapper.Play(GetAnimationName(state), false);
        }

        private static string GetAnimationName(AuthWindowState state)
        {
            switch(state)
            {
                case AuthWindowState.Unlogined:
                    return "Idle";
                case AuthWindowState.Process:
                    return "Idle_to_Watch";
                case AuthWindowState.Fail:
                    return "Watch_to_Fail";
                case AuthWindowState.Success:
                    return "Watch_to_Success";
            }
            // Reached only for a state outside the four mapped ones.
            throw new Exception($"cant find animation name for {state} state");
        }
    }
}
