/*
 * Map button for the portal scene, with three states: hidden unless the portal manager's
 * requirements are met, inactive with a countdown while the portal model reports locked, and
 * active with particles otherwise. UpdateState rebuilds that state from the models each time
 * rather than tracking it. It runs on initialize, after each post-pause model update, and through
 * the callback it hands to the timer. Clicks are ignored while locked; an unlocked click also
 * marks the map tutorial complete before loading the portal scene.
 */
using System;
using Modules.ApplicationPauses.Signals;
using Models.Roots.Players.Meta.Portal;
using Portals;
using Scenes;
using TMPro;
using UnityEngine;
using Utils;
using Utils.Buttons;
using Utils.Extensions;
using Zenject;

namespace Map.Buttons.Portals
{
    using Timer = Utils.Timer;
    public class PortalButton : Button
    {
        [Inject] private readonly PortalModel _portalModel;
        [Inject] private readonly PortalManager _portalManager;
        [Inject] private ModelHasBeenUpdatedAfterPause _modelHasBeenUpdatedAfterPause;
        [SerializeField] private tk2dSprite _sprite;
        [SerializeField] private ParticleSystem _particleSystem;
        [SerializeField] private TextMeshPro _timerTextMesh;

        private readonly Timer _timer = new Timer();

        protected override void Initialize()
        {
            base.Initialize();
            _modelHasBeenUpdatedAfterPause += OnModelHasBeenUpdatedAfterPause;
            UpdateState();
        }

        protected override void Dispose()
        {
            base.Dispose();
            _modelHasBeenUpdatedAfterPause -= OnModelHasBeenUpdatedAfterPause;
            _timer.Stop();
        }

        protected override void OnButtonClick()
        {
            if (_portalModel.IsLocked())
                return;
            // SetDirty is called only when the flag actually changes, so later clicks touch
            // nothing in the model.
            if (!_portalModel.MapTutorialIsCompleted)
            {
                _portalModel.MapTutorialIsCompleted = true;
                _portalModel.SetDirty();
            }
            ScenesManager.LoadScene(SceneId.Portal);
        }

        private void UpdateState()
        {
            var doesMeetRequirements = _portalManager.DoesMeetRequirements();
            // When requirements are not met, the button is hidden and the rest is skipped, so no
            // countdown is set up.
            gameObject.SetActive(doesMeetRequirements);
            if (!doesMeetRequirements)
                return;
            var isLocked = _portalModel.IsLocked();
            _sprite.SetSprite(isLocked ? "metaworld_button_inactive" : "metaworld_button");
            _particleSystem.gameObject.SetActive(!isLocked);
            _timerTextMesh.gameObject.SetActive(isLocked);
            if (!isLocked)
                return;
            // Stop comes first because UpdateState can run again while a countdown is active, and
            // the countdown is rebuilt from GetTimerValue each time.
            _timer.Stop();
            // The manager's value is used as seconds: 90 gives a TimeSpan of 1 min 30 s.
            _timer.Setup(new TimeSpan(0, 0, _portalManager.GetTimerValue()));
            _timer.Start(UpdateState, value =>
            {
                // The tick value is also read as seconds, e.g. 3725 becomes 1 h 2 min 5 s before
                // formatting.
                var timerFormat = new TimeSpan(0, 0, value).FormatToTimer(TimerFormatType.HhMmSs);
                _timerTextMesh.text = timerFormat;
            });
        }

        private void OnModelHasBeenUpdatedAfterPause()
        {
            UpdateState();
        }
    }
}
