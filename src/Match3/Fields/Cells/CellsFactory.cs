/*
 * Creates cells from a Resources prefab that is loaded lazily and cached. Instantiating through
 * the DI container fills the Cell's injected signal fields and returns its Cell component.
 */
using UnityEngine;
using Utils.Factories;
using Zenject;

namespace Match3.Fields.Cells
{
    public class CellsFactory : Factory<Cell, IFactoryParams>
    {
        private GameObject _prefab;

        public CellsFactory(DiContainer container) : base(container)
        {
        }

        /// <summary>
        /// The factory parameters are ignored; every call produces an identical uninitialized cell
        /// that still needs Initialize.
        /// </summary>
        public override Cell Create(IFactoryParams factoryParams = null)
        {
            if (_prefab == null)
                _prefab = Resources.Load<GameObject>("Scenes/Match3/Fields/Cells/Cell");
            return _container.InstantiatePrefabForComponent<Cell>(_prefab);
        }
    }
}
