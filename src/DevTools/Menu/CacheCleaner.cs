/*
 * Two click handlers wipe all PlayerPrefs keys or Unity's asset cache respectively.
 */
using UnityEngine;

namespace DevTools.Menu {
    public class CacheCleaner : MonoBehaviour {
        void OnPlayerPrefsButtonClick() {
            PlayerPrefs.DeleteAll();
        }
        
        void OnCacheButtonClick() {
            Caching.CleanCache();
        }
    }
}
