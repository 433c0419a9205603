/*
 * Offers free moves for watching a rewarded video. After Initialize, it checks connectivity and ad
 * readiness every frame and switches between no internet, video not ready and video ready. A state
 * change turns the active and inactive buttons on or off and sets their texts. Pressing the button
 * opens the ad window, and a watched ad closes the end-moves window.
 */
using Ads_Legacy;
using UnityEngine;
using Zenject;

namespace Windows_Legacy.EndMoves
{
    public class VideoGroup : MonoBehaviour
    {
        public enum VideoGroupState
        {
            NoInternet,
            VideoNotReady,
            VideoReady,
            None
        }
        
        [Inject]
        private IAdsManager _adsManager;

        [SerializeField]
        private TextMeshController _message;
        [SerializeField]
        private TextMeshController _buttonLable;
        [SerializeField]
        private TextMeshController _inactiveButtonLable;
        [SerializeField]
        private GameObject _button;
        [SerializeField]
        private GameObject _inactiveButton;

        /// <summary>
        /// Update does nothing until Initialize sets this, so the group stays inert when
        /// FreeMovesGroup does not select it.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Starting at None, which Update never requests, makes sure the first checked state
        /// differs and the UI gets set.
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
            
            // Losing the connection takes priority over ad readiness, so going offline shows the
            // no-internet state even if a video was ready.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                SwitchState(VideoGroupState.NoInternet);
            }
            else if (_adsManager.IsVideoReady())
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
            // Texts and buttons change only on a real state change, not every frame.
            if (_state == state)
            {
                return;
            }

            _state = state;

            switch (_state)
            {
                case VideoGroupState.NoInternet:
                {
                    _button.SetActive(false);
                    _inactiveButton.SetActive(true);
                    _inactiveButtonLable.SetText(LocalizationStringId.EndMovesWindowNoInternet);
                    _message.SetText(LocalizationStringId.EndMovesWindowWatchVideo);
                    break;
                }
                case VideoGroupState.VideoNotReady:
                {
                    _button.SetActive(false);
                    _inactiveButton.SetActive(true);
                    _inactiveButtonLable.SetText(LocalizationStringId.EndMovesWindowNotAvailable);
                    _message.SetText(LocalizationStringId.EndMovesWindowVideoEnded);
                    break;
                }
                case VideoGroupState.VideoReady:
                {
                    _button.SetActive(true);
                    _inactiveButton.SetActive(false);
                    _buttonLable.SetText(LocalizationStringId.EndMovesWindowButtonFree);
                    _message.SetText(LocalizationStringId.EndMovesWindowWatchVideo);
                    break;
                }
            }
        }
        
        private void ButtonClick()
        {
            // The ad window gets the Moves context and reports back through OnAdWindowClosed.
            WindowsManager.OpenWindow(WindowType.Ad, new Ad.AdWindowParams(AdsContext.Moves, OnAdWindowClosed));
        }
        
        private void OnAdWindowClosed(bool isAdWatched)
        {
            // A skipped or failed ad leaves the end-moves window open; this method grants no moves
            // itself.
            if (isAdWatched)
            {
                WindowsManager.CloseWindow(WindowType.EndMoves, true);
            }
        }
    }
}
