using System.Collections.Generic;
using UnityEngine;

namespace Match3.Damage.Patterns.Patterns
{
    /// <summary>
    /// A scene pool of a pattern's effect (line explosions, square explosions, fireballs): it
    /// copies its prefab when none is free, and hides what is given back.
    /// </summary>
    public abstract class EffectsPool<T> : MonoBehaviour where T : Component
    {
        [SerializeField] private T _prefab;

        private readonly Stack<T> _free = new Stack<T>();

        public T GetInstance()
        {
            var instance = _free.Count > 0 ? _free.Pop() : Instantiate(_prefab, transform);
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void ReleaseInstance(T instance)
        {
            instance.gameObject.SetActive(false);
            _free.Push(instance);
        }
    }
}
