using UnityEngine;
using Zenject;

namespace DevTools.Menu {
    /// <summary>
    /// Puts the scene's developer panels into the scene when the build's config turns developer mode on.
    /// </summary>
    public class DevToolsInstantiator : MonoBehaviour {
        [Inject] readonly IInstantiator _instantiator;

        [SerializeField] GameObject _devTools;

        void Start() {
            if (ApplicationInfo.IsDeveloperMode) {
                _instantiator.InstantiatePrefab(_devTools);
            }
        }
    }
}
