namespace LevelEditor.FieldArea
{
    using Scenes.Match3.Items;
    using Zenject;

    /// <summary>
    /// Makes the view of an item for the editor field from its prefab resource, one prefab per
    /// item id ("LevelEditor/Items/&lt;ItemId&gt;"), through Zenject so the item's [Inject] fields
    /// are filled in.
    /// </summary>
    public class ItemsFactory
    {
        private readonly IInstantiator _instantiator;

        public ItemsFactory(IInstantiator instantiator)
        {
            _instantiator = instantiator;
        }

        public Item GetItem(ItemId itemId)
        {
            return _instantiator.InstantiatePrefabResourceForComponent<Item>("LevelEditor/Items/" + itemId);
        }
    }
}
