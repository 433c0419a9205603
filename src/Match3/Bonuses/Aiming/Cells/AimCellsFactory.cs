/*
 * Creates aim cells by instantiating a prefab from Resources. The prefab is loaded on the first
 * call and cached for later calls, and the factory params are ignored.
 */
using UnityEngine;
using Utils.Factories;
using Zenject;

namespace Match3.Bonuses.Aiming.Cells
{
    public class AimCellsFactory : Factory<AimCell, IFactoryParams>
    {
        private GameObject _prefab;

        public AimCellsFactory(DiContainer container) : base(container) { }

        public override AimCell Create(IFactoryParams factoryParams = null)
        {
            if (_prefab == null)
            {
                _prefab = Resources.Load<GameObject>("Scenes/Match3/Bonuses/Aiming/AimCell");
            }

            return Object.Instantiate(_prefab).GetComponent<AimCell>();
        }
    }
}
