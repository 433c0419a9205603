/*
 * Creates flying task icons through the DI container from one prefab, and switches each icon's
 * active state as the base pool hands it out and takes it back.
 */
using UnityEngine;
using Utils.Pools;
using Zenject;

namespace Match3.Tasks.FlyingTasks
{
    /// <summary>
    /// Flying icons in flight are active; landed ones wait, hidden, for the next task.
    /// </summary>
    public class FlyingTasksPool : Pool<FlyingTask>
    {
        private readonly DiContainer _container;

        private GameObject _prefab;

        public FlyingTasksPool(DiContainer container)
        {
            _container = container;
        }

        protected override FlyingTask CreateObject()
        {
            // The prefab is loaded on the first creation and reused for every later instance.
            if (_prefab == null)
                _prefab = Resources.Load<GameObject>("Scenes/Match3/Tasks/FlyingTask");
            // Instantiating through the container lets it inject into the new FlyingTask.
            return _container.InstantiatePrefabForComponent<FlyingTask>(_prefab);
        }

        /// <summary>
        /// New instances are deactivated, and OnGet activates one when it is handed out.
        /// </summary>
        protected override void OnCreate(FlyingTask @object)
        {
            @object.gameObject.SetActive(false);
        }

        protected override void OnGet(FlyingTask @object)
        {
            @object.gameObject.SetActive(true);
        }

        protected override void OnRelease(FlyingTask @object)
        {
            @object.gameObject.SetActive(false);
        }
    }
}
