/*
 * Shows the ad button as active only while the device is online and both the ads session and a
 * video are ready. It re-checks once a second while enabled, and a click publishes
 * AdButtonClickEvent.
 */
using System.Collections;
using Zenject;
using UnityEngine;
using BottomPanel.Events;

namespace BottomPanel
{
    public class AdButton : BaseButton
    {
        [SerializeField]
        private GameObject _enabledState;

        [SerializeField]
        private GameObject _disabledState;

        [Inject]
        private readonly Ads.IAdsController _adsController;


        private bool IsAdsAvailable
        {
            get
            {
                // The checks short-circuit from left to right, so the ads controller is not
                // queried when the device is offline.
                return Application.internetReachability != NetworkReachability.NotReachable && _adsController.IsSessionReady() && _adsController.IsVideoReady();
            }
        }

        public override void UpdateState()
        {
            var state = IsAdsAvailable;
            // SetActive runs only on a change, so the one-second poll does not fire
            // ButtonStateChangedAction and the panel realignment on every tick.
            if (state != _isActive)
            {
                SetActive(state);
            }
        }

        private void OnEnable()
        {
            StartCoroutine(CheckForAvailable());
        }

        private void OnDisable()
        {
            StopAllCoroutines();
        }

        private IEnumerator CheckForAvailable()
        {
            while (true)
            {
                UpdateState();
                yield return new WaitForSeconds(1f);
            }
        }

        protected override void OnClick()
        {
            EventPublisher.Publish(new AdButtonClickEvent());
        }
    }
}
