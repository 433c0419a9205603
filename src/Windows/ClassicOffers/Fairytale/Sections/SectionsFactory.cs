/*
 * Builds the section for a product by loading a prefab resource named after the product id plus
 * "Section". Zenject instantiates and injects it, and the factory returns its Section component.
 */
using Purchasing.Products;
using Utils.Extensions;
using Utils.Factories;
using Zenject;

namespace Windows.ClassicOffers.Fairytale.Sections
{
    public class SectionsFactory : Factory<Section, SectionsFactoryParams>
    {
        public SectionsFactory(DiContainer container) : base(container) { }

        public override Section Create(SectionsFactoryParams factoryParams = null)
        {
            if (factoryParams == null) throw new System.Exception("null params in sections factory");
            // Example: ProductId.Fairytale2 gives the path ending in
            // Fairytale/Sections/Fairytale2Section.
            var path = "Modules/Windows/Windows/ClassicOffers/Fairytale/Sections/" + factoryParams.ProductId + "Section";
            return _container.InstantiatePrefabResourceForComponent<Section>(path);
        }
    }

    public class SectionsFactoryParams : IFactoryParams
    {
        public readonly ProductId ProductId;

        public SectionsFactoryParams(ProductId productId)
        {
            ProductId = productId;
        }
    }
}
