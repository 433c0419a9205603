/*
 * Groups spheres by their Index and opens them stage by stage. AddSphere puts each sphere into the
 * list for its index. SphereTurnOn checks the group of the given sphere, and once every sphere in
 * that group is Activated it drops the group and opens all spheres of the lowest remaining index.
 * Initialize and Dispose add and remove a subscription to a field-initialized event handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenject;

namespace Game
{
    public class SpheresController : IInitializable, IDisposable
    {
        private Dictionary<int, List<Sphere>> _spheres = new Dictionary<int, List<Sphere>>();

        public void Initialize()
        {
            EventSubscriptions.Add<Mechanics.EventHandlers.Sphere.FieldInitializedEventHandler>();
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<Mechanics.EventHandlers.Sphere.FieldInitializedEventHandler>();
        }

        public void AddSphere(Sphere sphere)
        {
            if (!_spheres.ContainsKey(sphere.Index))
            {
                _spheres.Add(sphere.Index, new List<Sphere>());
            }

            _spheres[sphere.Index].Add(sphere);
        }

        /// <summary>
        /// Walks the group in list order and stops at the first sphere that is not Activated,
        /// opening it only if it is Closed, so at most one sphere opens per call. The dictionary
        /// lookup throws if this index's group was already removed.
        /// </summary>
        public void SphereTurnOn(Sphere damagedSphere)
        {
            var allOpened = true;
            foreach (var sphere in _spheres[damagedSphere.Index])
            {
                if (sphere.State != SphereState.Activated)
                {
                    if(sphere.State == SphereState.Closed)
                        sphere.Open();
                    allOpened = false;
                    break;
                }
            }

            if (!allOpened)
            {
                return;
            }

            _spheres.Remove(damagedSphere.Index);
            OpenMinIndexSpheres();
        }

        public void OpenMinIndexSpheres()
        {
            if (_spheres.Count == 0)
            {
                return;
            }

            // Example: with keys {3, 1, 5}, minIndex is 1 and Open is called on every sphere in
            // group 1, including any that are already open.
            var minIndex = _spheres.Keys.ToArray().Min();
            var minSpheres = _spheres[minIndex];
            minSpheres.ForEach(s=>
            {
                s.Open();
            });
        }
    }
}
