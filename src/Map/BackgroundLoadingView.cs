/*
 * Inspector settings read by BackgroundLoadingController; it also hosts that controller's
 * coroutines.
 */
using UnityEngine;

namespace Map
{
    public class BackgroundLoadingView : MonoBehaviour
    {
        public string BundlesUrl;
        public int SeasonsCountInBuild;
        public int DefaultBackgroundSeason;
    }
}
