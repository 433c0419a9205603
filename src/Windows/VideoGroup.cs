/*
 * Rewarded-video offer for free moves. After Initialize, Update polls connectivity and ad
 * readiness every frame and maps them to a state. SwitchState updates the buttons and localized
 * texts only when that state changes. The button opens the ad window, and a watched ad closes the
 * out-of-moves window.
 */
using MyUtil;
using UnityEngine;
using Zenject;
using Ads;

namespace Windows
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
        /// Update does nothing until Initialize sets this flag, so the group stays idle unless
        /// FreeMovesGroup picks it.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Polling never produces None, so starting at None makes the first poll always apply a
        /// state.
        /// </summary>
        private VideoGroupState _state = VideoGroupState.None;

        public enum VideoGroupState
        {
            NoInternet,
            VideoNotReady,
            VideoReady,
            None
        }
        
        public void Initialize()
        {
            _isInitialized = true;
        }

        private void Update()
        {
            if (_isInitialized)
            {
                // Connectivity is checked before ad readiness, so being offline shows NoInternet
                // even when a video is ready.
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    if (_adsController.IsVideoReady())
                    {
                        SwitchState(VideoGroupState.VideoReady);
                    }
                    else
                    {
                        SwitchState(VideoGroupState.VideoNotReady);    
                    }
                }
                else
                {
                    SwitchState(VideoGroupState.NoInternet);
                }
            }
        }
        
        private void SwitchState(VideoGroupState state)
        {
            // Skipping an unchanged state keeps the per-frame poll from rewriting the texts every
            // frame.
            if (_state == state) return;

            _state = state;
            
            // None has no case here and leaves the view as it is.
            switch (_state)
            {
                case VideoGroupState.NoInternet:
                    _button.SetActive(false);
                    _inactiveButton.SetActive(true);
                    _inactiveButtonLable.SetText(LangElement.EndMovesWindowNoInternet);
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
            _windowsController.OpenWindow(WindowType.Ad, new AdWindowParams(AdsCallReason.Moves, OnAdWindowClosed));
        }
    
        private void OnAdWindowClosed(bool isAdWatched)
        {
            // Only a watched ad closes the out-of-moves window; no moves are granted in this
            // method.
            if (isAdWatched)
            {
                _windowsController.CloseWindow(WindowType.EndMoves);
            }
        }
    }
}
