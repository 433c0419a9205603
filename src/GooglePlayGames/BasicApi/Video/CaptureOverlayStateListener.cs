using GooglePlayGames.BasicApi;

using JetBrains.Annotations;


namespace GooglePlayGames.BasicApi.Video
{
    /// <summary>
    /// Interface for listening to changes in the video capture.
    /// </summary>
    public interface CaptureOverlayStateListener
    {
        /// <summary>
        /// Notifies when the video capture overlay is changed.
        /// </summary>
        /// <param name="overlayState">The overly state required.</param>
        void OnCaptureOverlayStateChanged(VideoCaptureOverlayState overlayState);
    }
}
