/*
 * Instantiates power-up visuals by SuperId, loading each prefab from Resources on first use and
 * caching it per id. The path is the Supers folder plus the id's name, so each SuperId used needs
 * a prefab with that exact name. The params struct carries only the id.
 */
using System.Collections.Generic;
using Scenes.Match3.Items.Components.Supers;
using UnityEngine;
using Utils.Factories;
using Zenject;

namespace Match3.Items.Components.Supers.Objects.Factory
{
    public class SuperObjectsFactory : Factory<SuperObject, SuperObjectsFactoryParams>
    {
        private readonly Dictionary<SuperId, GameObject> _prefabs = new Dictionary<SuperId, GameObject>();

        public SuperObjectsFactory(DiContainer container) : base(container)
        {
        }

        public override SuperObject Create(SuperObjectsFactoryParams factoryParams = default)
        {
            // Calling Create with no argument uses a default params value, whose SuperId is the
            // enum's default value.
            if (!_prefabs.ContainsKey(factoryParams.SuperId))
                _prefabs[factoryParams.SuperId] = LoadPrefab(factoryParams.SuperId);

            // A failed load leaves null cached for that id, so every later Create for it fails at
            // Instantiate; a prefab without a SuperObject component yields null.
            SuperObject superObject = Object.Instantiate(_prefabs[factoryParams.SuperId]).GetComponent<SuperObject>();
            

            return superObject;
        }

        private static GameObject LoadPrefab(SuperId superId)
        {
            var resourcesPath = "Scenes/Match3/Items/Components/Supers/" + superId;
            return Resources.Load<GameObject>(resourcesPath);
        }
    }

    public struct SuperObjectsFactoryParams : IFactoryParams
    {
        public readonly SuperId SuperId;

        public SuperObjectsFactoryParams(SuperId superId)
        {
            SuperId = superId;
        }
    }
}
