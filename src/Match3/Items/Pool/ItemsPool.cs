/*
 * Keeps reusable items per ItemId. New objects come from ItemsFactory and start inactive, Get
 * activates them, and Release deactivates them and calls UnderTransform with null.
 */
namespace Match3.Items.Pool
{
    using Scenes.Match3;
    using Scenes.Match3.Items;
    using Factory;
    using Utils.Pools;
    using Zenject;

    public class ItemsPool : ParameterizedPool<IItem, ItemId>
    {
        private readonly ItemsFactory _itemsFactory;

        public ItemsPool(DiContainer container, ItemsFactory itemsFactory)
            : base(container)
        {
            _itemsFactory = itemsFactory;
        }

        public override void Initialize()
        {
            base.Initialize();

            // Prebuilds 162 inactive Tiles at initialisation so early tile requests need no
            // factory call; no other id is prebuilt here.
            for(int i = 0; i < 162; i++)
            {
                CreateObjectAndAddToPool(ItemId.Tile);
            }
        }

        protected override IItem CreateObject(ItemId id)
        {
            return _itemsFactory.Create(new ItemsFactoryParams(id));
        }

        protected override void OnCreate(IItem @object)
        {
            @object.SetActive(false);
        }

        protected override void OnGet(IItem @object)
        {
            @object.SetActive(true);
        }

        protected override void OnRelease(IItem @object)
        {
            @object.SetActive(false);
            @object.UnderTransform(null);
        }
    }
}
