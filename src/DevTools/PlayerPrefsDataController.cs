/*
 * Looks up the PlayerPrefsDataHolder for a data type through the injected container, returning
 * null when none is bound.
 */
using UnityEngine;
using Zenject;

namespace DevTools {
    public class PlayerPrefsDataController : MonoBehaviour {
        [Inject] DiContainer _container;

        public PlayerPrefsDataHolder<T> GetDataHolder<T>() where T : IPlayerPrefsData, new() {
            return _container.TryResolve<PlayerPrefsDataHolder<T>>();
        }
    }
}
