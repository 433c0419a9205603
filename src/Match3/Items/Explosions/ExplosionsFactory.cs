/*
 * Builds explosions through the Zenject container from one prefab, loaded from Resources on the
 * first call and kept for every later one; the params are never read.
 */
using UnityEngine;
using Utils.Factories;
using Zenject;

namespace Match3.Items.Explosions
{
    public class ExplosionsFactory : Factory<Explosion, IFactoryParams>
    {
        private GameObject _prefab;

        public ExplosionsFactory(DiContainer container) : base(container)
        {
        }

        public override Explosion Create(IFactoryParams factoryParams = null)
        {
            if (_prefab == null)
                _prefab = Resources.Load<GameObject>("Scenes/Match3/Items/Explosions/Explosion");
            return _container.InstantiatePrefabForComponent<Explosion>(_prefab);
        }
    }
}
