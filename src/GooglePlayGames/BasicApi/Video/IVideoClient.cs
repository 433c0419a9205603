using System;
using GooglePlayGames.BasicApi;

using JetBrains.Annotations;


namespace GooglePlayGames.BasicApi.Video
{
    /// <summary>
    /// Interface for the video playback and capture service.
    /// </summary>
    public interface IVideoClient
    {
        /// <summary>
        /// Gets the video capture capabilities.
        /// </summary>
        /// <param name="callback">Callback.</param>
        void GetCaptureCapabilities(
            Action<ResponseStatus, VideoCapabilities> callback);

        /// <summary>
        /// Show the video capture overlay.
        /// </summary>
        /// <remarks>
        /// This show the full capabilities of the video capture, giving a 
        /// better experience compared to the mini overlay.
        /// </remarks>
        void ShowCaptureOverlay();

        /// <summary>
        /// Gets the state of the video capture.
        /// </summary>
        /// <param name="callback">Callback.</param>
        void GetCaptureState(
            Action<ResponseStatus, VideoCaptureState> callback);

        /// <summary>
        /// Determines whether there is a video capture available for the 
        /// specified mode.
        /// </summary>
        /// <returns>Yes if the service is proven to be available.</returns>
        /// <param name="captureMode">Capture mode.</param>
        /// <param name="callback">Callback.</param>
        void IsCaptureAvailable(
            VideoCaptureMode captureMode,
            Action<ResponseStatus, bool> callback);

        /// <summary>
        /// Determines whether Video capture is supported.
        /// </summary>
        /// <remarks>
        /// Requires Android 23 (Marshmallow) and device hardware support.
        /// </remarks>
        /// <returns><c>true</c> if Android 23 (Marshmallow) and device hardware support; 
        /// otherwise, <c>false</c>.</returns>
        bool IsCaptureSupported();

        /// <summary>
        /// Registers the capture overlay state changed listener.
        /// </summary>
        /// <param name="listener">Listener.</param>
        void RegisterCaptureOverlayStateChangedListener(
            CaptureOverlayStateListener listener);

        /// <summary>
        /// Unregisters the capture overlay state changed listener.
        /// </summary>
        void UnregisterCaptureOverlayStateChangedListener();
    }
}
