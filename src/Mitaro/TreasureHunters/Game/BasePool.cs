/*
 * Reuses MonoBehaviour instances made from a prefab through the injected Zenject instantiator.
 * GetInstance takes the last pooled item, creating one first when the pool is empty, and activates
 * it. ReleaseInstance deactivates the item and appends it, so the list works as a stack. New
 * instances start inactive and are parented under the pool.
 */
namespace Mitaro.TreasureHunters.Game {
    using System.Collections.Generic;
    using UnityEngine;
    using Zenject;
    public abstract class BasePool<T> : MonoBehaviour where T : MonoBehaviour {
        [Inject]
        private IInstantiator _instantiator;
        [SerializeField]
        protected GameObject _prefab;
        protected List<T> _pool = new List<T>();

        public T GetInstance() {
            if (_pool.Count == 0) {
                CreateInstance();
            }

            var item = _pool[_pool.Count - 1];
            _pool.RemoveAt(_pool.Count - 1);
            item.gameObject.SetActive(true);

            return item;
        }

        public void ReleaseInstance(T effect) {
            _pool.Add(effect);
            effect.gameObject.SetActive(false);
        }

        protected void CreateInstance() {
            var go = _instantiator.InstantiatePrefab(_prefab);
            go.gameObject.SetActive(false);
            go.transform.parent = transform;

            var item = go.GetComponent<T>();
            _pool.Add(item);
        }
    }

}
