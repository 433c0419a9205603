// The game's own object pool (no file of the project held it), written from its callers: Get() hands out a pooled
// object or a new one from CreateObject(), Release(object) takes it back; OnCreate/OnGet/OnRelease let a pool
// show and hide its objects.
using System.Collections.Generic;

namespace Utils.Pools
{
    /// <summary>
    /// Reuses released objects before it creates new ones.
    /// </summary>
    public abstract class Pool<T>
    {
        private readonly Stack<T> _free = new Stack<T>();

        public T Get()
        {
            T @object;
            if (_free.Count > 0)
            {
                @object = _free.Pop();
            }
            else
            {
                @object = CreateObject();
                OnCreate(@object);
            }
            OnGet(@object);
            return @object;
        }

        public void Release(T @object)
        {
            OnRelease(@object);
            _free.Push(@object);
        }

        protected abstract T CreateObject();

        protected virtual void OnCreate(T @object)
        {
        }

        protected virtual void OnGet(T @object)
        {
        }

        protected virtual void OnRelease(T @object)
        {
        }
    }
}
