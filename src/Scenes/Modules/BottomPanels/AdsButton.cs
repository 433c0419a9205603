/*
 * Bottom-panel button for the map-button video ad. It hides itself when the advertisement manager
 * reports the platform unsupported. Otherwise it shows its active or inactive child depending on
 * whether a video is ready. The view is refreshed on initialize and on each ad-loaded and
 * ad-closed signal, and a click opens the ad window only if a video is ready at that moment.
 */
using Advertisement;
using Advertisement.Signals;
using UnityEngine;
using Utils;
using Windows;
using Windows.Ad;
using Zenject;

namespace Scenes.Modules.BottomPanels
{
    public class AdsButton : MonoBeh
    {
        [Inject] private readonly AdvertisementManager _advertisementManager;
        [Inject] private AdHasBeenLoaded _adHasBeenLoaded;
        [Inject] private AdHasBeenClosed _adHasBeenClosed;

        [SerializeField] private tk2dUIItem _uiItem;
        [SerializeField] private GameObject _activeStateGameObject;
        [SerializeField] private GameObject _inactiveStateGameObject;

        protected override void Initialize()
        {
            base.Initialize();
            _uiItem.OnClick += OnButtonClick;
            _adHasBeenLoaded += OnAdHasBeenLoaded;
            _adHasBeenClosed += OnAdHasBeenClosed;
            UpdateButton();
        }

        protected override void Dispose()
        {
            base.Dispose();
            _uiItem.OnClick -= OnButtonClick;
            _adHasBeenLoaded -= OnAdHasBeenLoaded;
            _adHasBeenClosed -= OnAdHasBeenClosed;
        }

        private void OnButtonClick()
        {
            // Readiness is rechecked at click time because the shown state only changes on the
            // load and close signals and may be stale.
            if (!_advertisementManager.IsVideoReady(AdvertisementRequester.MapButton))
                return;
            WindowsManager.OpenWindow(WindowId.Ad, new AdWindowParams(AdvertisementRequester.MapButton));
        }

        private void OnAdHasBeenLoaded()
        {
            UpdateButton();
        }

        private void OnAdHasBeenClosed()
        {
            UpdateButton();
        }

        private void UpdateButton()
        {
            var isPlatformSupported = _advertisementManager.IsPlatformSupported();
            gameObject.SetActive(isPlatformSupported);
            if (!isPlatformSupported)
                return;
            var adIsReady = _advertisementManager.IsVideoReady(AdvertisementRequester.MapButton);
            // Exactly one of the two state objects is active at a time.
            _activeStateGameObject.SetActive(adIsReady);
            _inactiveStateGameObject.SetActive(!adIsReady);
        }
    }
}
