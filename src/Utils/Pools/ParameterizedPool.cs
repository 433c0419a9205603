// The game's own keyed object pool (no file of the project held it), written from its callers: objects are kept
// per key (an item id, a super id), Get(key) hands out a pooled object of that key or creates one, Release(object,
// key) takes it back under that key; CreateObjectAndAddToPool(key) fills the pool ahead (from Initialize).
using System.Collections.Generic;
using Zenject;

namespace Utils.Pools
{
    /// <summary>
    /// Reuses released objects of the same key before it creates new ones.
    /// </summary>
    public abstract class ParameterizedPool<T, TParam> : IInitializable
    {
        protected readonly DiContainer _container;

        private readonly Dictionary<TParam, Stack<T>> _free = new Dictionary<TParam, Stack<T>>();

        protected ParameterizedPool(DiContainer container)
        {
            _container = container;
        }

        public virtual void Initialize()
        {
        }

        public T Get(TParam param)
        {
            var free = GetFree(param);
            var @object = free.Count > 0 ? free.Pop() : CreateObjectWithCallback(param);
            OnGet(@object);
            return @object;
        }

        public void Release(T @object, TParam param)
        {
            OnRelease(@object);
            GetFree(param).Push(@object);
        }

        protected void CreateObjectAndAddToPool(TParam param)
        {
            GetFree(param).Push(CreateObjectWithCallback(param));
        }

        protected abstract T CreateObject(TParam param);

        protected virtual void OnCreate(T @object)
        {
        }

        protected virtual void OnGet(T @object)
        {
        }

        protected virtual void OnRelease(T @object)
        {
        }

        private T CreateObjectWithCallback(TParam param)
        {
            var @object = CreateObject(param);
            OnCreate(@object);
            return @object;
        }

        private Stack<T> GetFree(TParam param)
        {
            Stack<T> free;
            if (!_free.TryGetValue(param, out free))
            {
                free = new Stack<T>();
                _free[param] = free;
            }
            return free;
        }
    }
}
