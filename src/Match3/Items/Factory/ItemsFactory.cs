/*
 * Makes field items and the params that choose them: the params carry only an ItemId, whose enum
 * name, appended to the prefab folder, names the Resources prefab the container instantiates.
 */
using System.Collections.Generic;
using Scenes.Match3.Items;
using UnityEngine;
using Utils.Factories;
using Zenject;

namespace Match3.Items.Factory
{
    /// <summary>
    /// Creates field items through the container from their prefabs, one prefab per ItemId under
    /// "Scenes/Match3/Items/", each loaded once.
    /// </summary>
    public class ItemsFactory : Factory<IItem, ItemsFactoryParams>
    {
        private const string PREFABS_PATH = "Scenes/Match3/Items/";

        private readonly Dictionary<ItemId, GameObject> _prefabs = new Dictionary<ItemId, GameObject>();

        public ItemsFactory(DiContainer container) : base(container)
        {
        }

        public override IItem Create(ItemsFactoryParams factoryParams = null)
        {
            // Params are needed here despite the null default, since the item id comes only from
            // them.
            var itemId = factoryParams.ItemId;
            // A prefab is cached per id after its first load, e.g. ItemId.Tile loads
            // "Scenes/Match3/Items/Tile".
            if (!_prefabs.ContainsKey(itemId))
                _prefabs[itemId] = Resources.Load<GameObject>(PREFABS_PATH + itemId);

            return _container.InstantiatePrefabForComponent<Item>(_prefabs[itemId]);
        }
    }

    public class ItemsFactoryParams : IFactoryParams
    {
        public readonly ItemId ItemId;

        public ItemsFactoryParams(ItemId itemId)
        {
            ItemId = itemId;
        }
    }
}
