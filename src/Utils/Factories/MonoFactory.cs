// The game's own scene factory (no file of the project held it), written from its callers: a component with a
// prefab set in the inspector, asked for `Create<T>()` of the component the prefab carries.
using UnityEngine;
using Zenject;

namespace Utils.Factories
{
    /// <summary>
    /// Makes injected copies of its prefab and returns the asked component of each copy.
    /// </summary>
    public class MonoFactory : MonoBehaviour
    {
        [SerializeField] private GameObject _prefab;

        [Inject] private DiContainer _container;

        public T Create<T>() where T : Component
        {
            return _container.InstantiatePrefabForComponent<T>(_prefab);
        }
    }
}
