/*
 * Managed bindings to the native gpg library's capture-overlay listener helper. Construct returns
 * a raw pointer, and the other calls take it wrapped in a HandleRef. The callback is registered
 * together with an opaque IntPtr argument.
 */
using System;
using GooglePlayGames.BasicApi;
using System.Runtime.InteropServices;
using GooglePlayGames.BasicApi.Video;
using GooglePlayGames.Native.Cwrapper;
using Types = GooglePlayGames.Native.Cwrapper.Types;

namespace GooglePlayGames.Native.Cwrapper
{
    internal static class CaptureOverlayStateListenerHelper {

        [DllImport ("gpg")]
        internal static extern void CaptureOverlayStateListenerHelper_SetOnCaptureOverlayStateChangedCallback(HandleRef self, CaptureOverlayStateListenerHelper.OnCaptureOverlayStateChangedCallback callback, IntPtr callback_arg);
    
        [DllImport("gpg")]
        internal static extern IntPtr CaptureOverlayStateListenerHelper_Construct();

        [DllImport("gpg")]
        internal static extern void CaptureOverlayStateListenerHelper_Dispose(HandleRef self);
    
        /// <summary>
        /// Any delegate instance passed to native code must stay referenced from managed code for
        /// as long as native code may call it, or the garbage collector can reclaim it.
        /// </summary>
        internal delegate void OnCaptureOverlayStateChangedCallback(Types.VideoCaptureOverlayState arg0, IntPtr arg1);
    
    }
}
