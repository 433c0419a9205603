/*
 * Inspector data read by WindowsController: the dimming background, the window start position, the
 * input lock collider, per-type priorities with a default, and the scale range.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Windows
{
    public class WindowsView : MonoBehaviour
    {
        [System.Serializable]
        public class WindowPriorityData
        {
            public WindowType WindowType;
            /// <summary>
            /// A window may open over a top window whose priority is equal or lower. A
            /// lower-priority window is queued beneath the top instead.
            /// </summary>
            public int Priority;
        }

        public Renderer Background;
        public float BackgroundFadeSpeed;
        public Vector3 InitWindowPosition;
        public GameObject LockWindowCollider;
        public List<WindowPriorityData> WindowsPriority = new List<WindowPriorityData>();
        public int DefaultWindowPriority;

        public float MaxWindowScale;
        public float MinWindowScale;
    }
}
