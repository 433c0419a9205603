/*
 * On initialization, sets the zoom of the tagged windows tk2dCamera from the screen's
 * width-to-height ratio. The zoom is 1 at or below the short bound, 0.8 at or above the standard
 * bound, and linear between them; the result is then logged.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Utils;
using Zenject;

namespace Windows
{
    public class WindowsCameraScaler : IInitializable
    {
        public void Initialize()
        {
            var windowsCamera = TaggedCameras.GetCamera(TaggedCameraId.Windows).GetComponent<tk2dCamera>();
            // If the tagged camera has no tk2dCamera component, initialization stops with an
            // exception.
            if (windowsCamera == null)
            {
                throw new Exception("cant find windows camera in windows camera scaler");
            }
            
            var dx = (float)Screen.width / Screen.height;
            
            // короткий, 9:16
            var T = 0.56239015f;
            
            // стандарт 3:4
            var L = 0.75117373f;

            float zoom;
            if (dx < T)
            {
                zoom = 1f;
            }
            else if (dx > L)
            {
                zoom = 0.8f;
            }
            else
            {
                // обратная lerpUnclamped
                var p = (dx - T) / (L - T);
                // For example, a ratio halfway between T and L (about 0.6568) gives p = 0.5 and a
                // zoom of 0.9.
                zoom = 1f - p * 0.2f;
            }

            windowsCamera.ZoomFactor = zoom;
            Log.Info($"camera zoom now is {zoom} (for resolution {Screen.width}x{Screen.height})", LogContext.Windows);
        }
    }
}
