/*
 * Bottom-panel button that is active only while the device is online and the ads controller
 * reports both the session and a video ready. While enabled it rechecks every second, and it stops
 * checking when disabled. A click publishes AdButtonClickEvent.
 */
using System.Collections;
using Mitaro.TreasureHunters.Ads;
using Mitaro.TreasureHunters.BottomPanel.Events;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.BottomPanel
{
    public class AdButton : BaseButton
    {
        [SerializeField] private GameObject _enabledState;
        [SerializeField] private GameObject _disabledState;
        
        [Inject]
        private readonly IAdsController _adsController;

        private bool IsAdsAvailable => 
            Application.internetReachability != NetworkReachability.NotReachable && 
            _adsController.IsSessionReady() && 
            _adsController.IsVideoReady();

        public override void UpdateState()
        {
            // SetActive runs only when availability differs from the current state, so the
            // one-second poll does not reapply an unchanged state.
            var isActive = IsAdsAvailable;
            if (isActive != _isActive)
                SetActive(isActive);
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
                yield return new WaitForSeconds(1);
            }
        }
        
        protected override void OnClick()
        {
            EventPublisher.Publish(new AdButtonClickEvent());
        }
    }
}
