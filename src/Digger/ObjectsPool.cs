/*
 * Keeps a queue of inactive ObjectView instances for each ObjectType. GetInstance builds one from
 * a Resources prefab when that type's queue is missing or empty, then dequeues and activates it.
 * ReleaseInstance deactivates the item and queues it again.
 */
using System.Collections.Generic;
using Zenject;
using UnityEngine;

namespace Digger
{
    public class ObjectsPool
    {
        protected readonly IInstantiator _instantiator;
        protected Dictionary<ObjectType, Queue<ObjectView>> _pool = new Dictionary<ObjectType, Queue<ObjectView>>();

        public ObjectsPool(IInstantiator instantiator)
        {
            _instantiator = instantiator;
        }

        public ObjectView GetInstance(ObjectType type)
        {
            if (!_pool.ContainsKey(type) || _pool[type].Count == 0)
            {
                CreateInstance(type);
            }

            var result = _pool[type].Dequeue();
            result.Activate();

            return result;
        }

        public void ReleaseInstance(ObjectView item)
        {
            item.Deactivate();
            // The queue is found by the item's own type, so the item must come from this pool or
            // its type's queue must already exist; otherwise the dictionary lookup throws.
            _pool[item.ObjectType].Enqueue(item);
        }

        public void CreateInstance(ObjectType type)
        {
            if (!_pool.ContainsKey(type))
            {
                _pool.Add(type, new Queue<ObjectView>());
            }

            // For example: ObjectType.Block => BlockPrefab
            var path = "Objects/" + type.ToString() + "Prefab";

            var prefab = Resources.Load(path, typeof(GameObject)) as GameObject;

            // Instantiating through Zenject's IInstantiator lets the prefab's components receive
            // injection.
            var itemGO = _instantiator.InstantiatePrefab(prefab);

            var item = itemGO.GetComponent<ObjectView>();
            item.Deactivate();

            _pool[type].Enqueue(item);
        }
    }
}
