// The game's own factory base (no file of the project held it), written from its callers: each factory is made by
// the container with `base(container)`, overrides Create(params = null, or default where the params are a struct) and
// creates through `_container`.
using Zenject;

namespace Utils.Factories
{
    /// <summary>
    /// Creates products through the container, so every product gets its [Inject] members.
    /// </summary>
    public abstract class Factory<TProduct, TParams> where TParams : IFactoryParams
    {
        protected readonly DiContainer _container;

        protected Factory(DiContainer container)
        {
            _container = container;
        }

        public abstract TProduct Create(TParams factoryParams = default);
    }
}
