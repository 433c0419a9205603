/*
 * Creates border GameObjects from a prefab loaded from Resources on first use and cached
 * afterwards. Instances are made with plain Object.Instantiate, so the DI container does not
 * inject into them.
 */
using UnityEngine;
using Utils.Factories;
using Zenject;

namespace Match3.Fields.Cells
{
    public class CellBordersFactory : Factory<GameObject, IFactoryParams>
    {
        private GameObject _prefab;

        public CellBordersFactory(DiContainer container) : base(container)
        {
        }

        public override GameObject Create(IFactoryParams factoryParams = null)
        {
            // The load happens once; later calls reuse the cached prefab.
            if (_prefab == null)
                _prefab = Resources.Load<GameObject>("Scenes/Match3/Fields/Cells/Border");
            return UnityEngine.Object.Instantiate(_prefab);
        }
    }
}
