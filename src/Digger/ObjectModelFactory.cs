/*
 * Creates object models through the DI container so their injected fields are filled, then applies
 * the given params.
 */
using Zenject;

namespace Digger
{
    public class ObjectModelFactory
    {
        private readonly DiContainer _container;

        public ObjectModelFactory(DiContainer container)
        {
            _container = container;
        }

        public T CreateInstance<T> (ObjectModelParams @params = null) where T : ObjectModel
        {
            var instance = _container.Instantiate<T>();
            instance.SetParams(@params);
            return instance;
        }
    }
}
