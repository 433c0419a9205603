/*
 * Ad option for getting extra moves. It shows the active button or the inactive button depending
 * on whether a rewarded video is ready for the moves-window requester, and it refreshes that state
 * whenever an ad loads or closes. A click opens the no-internet window when offline, and the ad
 * window otherwise. When an ad reports a reward, the group grants the free moves through the
 * inherited helper, sends two analytics events and closes the moves window.
 */
using Utils;
using JetBrains.Annotations;
using Advertisement;
using Advertisement.Signals;
using Analytics;
using Analytics.NorneRio.Events;
using Analytics.Main.Events.Match3.Moves;
using Internets;
using UnityEngine;
using Zenject;

namespace Windows.Match3Moves.Sections.WithFree.Groups
{
    [UsedImplicitly]
    public class AdGroup : Group
    {
        [Inject] private readonly AdvertisementManager _advertisementManager;
        [Inject] private AdHasBeenLoaded _adHasBeenLoaded;
        [Inject] private AdHasBeenRewarded _adHasBeenRewarded;
        [Inject] private AdHasBeenClosed _adHasBeenClosed;
        [SerializeField] private GameObject _activeButtonGameObject;
        [SerializeField] private GameObject _inactiveButtonGameObject;

        protected override void Initialize()
        {
            base.Initialize();
            _adHasBeenLoaded += OnAdHasBeenLoaded;
            _adHasBeenRewarded += OnAdHasBeenRewarded;
            _adHasBeenClosed += OnAdHasBeenClosed;
            // Sets the button state once at start, because the signal handlers only run on later
            // ad events.
            UpdateButton();
        }

        protected override void Dispose()
        {
            base.Dispose();
            // Removes the same three handlers that Initialize added, so a disposed group no longer
            // reacts to ad signals.
            _adHasBeenLoaded -= OnAdHasBeenLoaded;
            _adHasBeenRewarded -= OnAdHasBeenRewarded;
            _adHasBeenClosed -= OnAdHasBeenClosed;
        }

        protected override void OnClick()
        {
            if (!Internet.IsConnected())
            {
                WindowsManager.OpenWindow(WindowId.NoInternet);
                return;
            }
            
            WindowsManager.OpenWindow(WindowId.Ad, new Ad.AdWindowParams(AdvertisementRequester.Match3MovesWindow));
        }

        private void UpdateButton()
        {
            // True shows the active button and hides the inactive one, and false does the reverse,
            // so exactly one of the two is visible.
            var isActive = _advertisementManager.IsVideoReady(AdvertisementRequester.Match3MovesWindow);
            _activeButtonGameObject.SetActive(isActive);
            _inactiveButtonGameObject.SetActive(!isActive);
        }

        private void OnAdHasBeenLoaded()
        {
            UpdateButton();
        }

        private void OnAdHasBeenClosed()
        {
            UpdateButton();
        }

        private void OnAdHasBeenRewarded()
        {
            UseFreeMoves();
            _analyticsSender.SendEventAsync(() => new GetExtraMovesPaidAdEvent());
            _analyticsSender.SendEventAsync(() => new GetExtraMovesAdEvent());
            WindowsManager.CloseWindow(WindowId.Match3Moves);
        }
    }
}
