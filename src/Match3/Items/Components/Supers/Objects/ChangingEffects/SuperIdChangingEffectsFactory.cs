/*
 * Creates change-effect instances from a prefab kept in Resources. The prefab is loaded on the
 * first Create and cached in _prefab for later calls. The parameters argument is ignored, and each
 * call returns the SuperIdChangingEffect component of a fresh instance.
 */
using UnityEngine;
using Utils.Factories;
using Zenject;

namespace Match3.Items.Components.Supers.Objects.ChangingEffects
{
    public class SuperIdChangingEffectsFactory : Factory<SuperIdChangingEffect, IFactoryParams>
    {
        private GameObject _prefab;

        public SuperIdChangingEffectsFactory(DiContainer container) : base(container)
        {
        }

        public override SuperIdChangingEffect Create(IFactoryParams factoryParams = null)
        {
            if (_prefab == null)
            {
                _prefab = Resources.Load<GameObject>("Scenes/Match3/Items/Components/Supers/Objects/ChangingEffects/SuperChangingEffect");
            }

            return Object.Instantiate(_prefab).GetComponent<SuperIdChangingEffect>();
        }
    }
}
