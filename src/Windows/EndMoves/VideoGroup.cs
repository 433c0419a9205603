/*
 * Drives the watch-a-video button for free moves. After Initialize, Update checks the internet
 * connection and whether an ad is ready on every frame. SwitchState changes the buttons and texts
 * only when the result differs from the last state. Watching the ad to the end closes the EndMoves
 * window.
 */
using Ads;
using Ads.AdsProviderLiquidVideo;
using Ads.AdsProviderPremium;
using Core;
using UnityEngine;
using Windows.Ad;
using Zenject;

namespace Windows.EndMoves
{
    public class VideoGroup : MonoBehaviour
    {
        [Inject] private IAdsController _adsController;
        [Inject] private IWindowsController _windowsController;
        
        [SerializeField] private TextMeshController _message;
        [SerializeField] private TextMeshController _buttonLable;
        [SerializeField] private TextMeshController _inactiveButtonLable;
        [SerializeField] private GameObject _button;
        [SerializeField] private GameObject _inactiveButton;
        
        /// <summary>
        /// Stays false until FreeMovesGroup calls Initialize, so Update does nothing before then.
        /// </summary>
        private bool _isInitialized;
        
        /// <summary>
        /// Starts at None, which Update never passes, so the first poll always differs and sets up
        /// the UI.
        /// </summary>
        private VideoGroupState _state = VideoGroupState.None;
        
        public void Initialize()
        {
            _isInitialized = true;
        }

        private void Update()
        {
            if (!_isInitialized)
            {
                return;
            }
            
            // Having no connection takes priority over ad readiness, so an offline device shows
            // NoInternet even if an ad is cached.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                SwitchState(VideoGroupState.NoInternet);
                return;
            }
            
            if (_adsController.IsVideoReady())
            {
                SwitchState(VideoGroupState.VideoReady);
            }
            else
            {
                SwitchState(VideoGroupState.VideoNotReady);
            }
        }

        private void SwitchState(VideoGroupState state)
        {
            // Skips the work when the state is unchanged, so texts are not reset on every frame.
            if (_state == state)
            {
                return;
            }

            _state = state;

            switch (_state)
            {
                case VideoGroupState.NoInternet:
                    _button.SetActive(false);
                    _inactiveButton.SetActive(true);
                    _inactiveButtonLable.SetText(LangElement.EndMovesWindowNoInternet);
                    // NoInternet keeps the watch-video message and only the inactive button label
                    // explains the problem.
                    _message.SetText(LangElement.EndMovesWindowWatchVideo);
                    break;
                case VideoGroupState.VideoNotReady:
                    _button.SetActive(false);
                    _inactiveButton.SetActive(true);
                    _inactiveButtonLable.SetText(LangElement.EndMovesWindowNotAvailable);
                    _message.SetText(LangElement.EndMovesWindowVideoEnded);
                    break;
                case VideoGroupState.VideoReady:
                    _button.SetActive(true);
                    _inactiveButton.SetActive(false);
                    _buttonLable.SetText(LangElement.EndMovesWindowButtonFree);
                    _message.SetText(LangElement.EndMovesWindowWatchVideo);
                    break;

            }
        }
        
        private void ButtonClick()
        {
            // The ad window gets the Moves context and calls OnAdWindowClosed with whether the ad
            // was watched.
            _windowsController.OpenWindow(WindowType.Ad, new AdWindowParams(AdsContext.Moves, OnAdWindowClosed));
        }

        private void OnAdWindowClosed(bool isAdWatched)
        {   
             // A skipped or failed ad leaves EndMoves open so the player can still choose.
             if(isAdWatched) _windowsController.CloseWindow(WindowType.EndMoves);
        }

        public enum VideoGroupState
        {
            NoInternet,
            VideoNotReady,
            VideoReady,
            /// <summary>
            /// None exists only as the starting value before the first SwitchState.
            /// </summary>
            None
        }
    }
}
