/*
 * Declares enums for popup gravity and for video capture mode, overlay state and quality level.
 * Each Unknown member is -1, below every defined value.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Gravity for popups/overlays.
    /// Mirrors Android's "Gravity" constants:
    /// https://developer.android.com/reference/android/view/Gravity.html
    /// </summary>
    public enum Gravity
    {
        TOP = 0x30,
        BOTTOM = 0x50,
        LEFT = 0x03,
        RIGHT = 0x05,
        CENTER_HORIZONTAL = 0x01
    }

    public enum VideoCaptureMode
    {
        Unknown = -1,
        File = 0,
        Stream = 1
    }

    /// <summary>
    /// No member equals 0, so a default-initialised value of this type matches no named state, not
    /// even Unknown.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        Unknown = -1,
        Shown = 1,
        Started = 2,
        Stopped = 3,
        Dismissed = 4
    }

    public enum VideoQualityLevel
    {
        Unknown = -1,
        SD = 0,
        HD = 1,
        XHD = 2,
        FullHD = 3
    }
}
