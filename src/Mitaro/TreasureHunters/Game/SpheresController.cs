using System;
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Game.Mechanics.EventHandlers.Sphere;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game
{
    public class SpheresController : IInitializable, IDisposable
    {
        /// <summary>
        /// Groups spheres by Index; a group is removed once all of its spheres are activated.
        /// </summary>
        private Dictionary<int, List<Sphere>> _spheres = new Dictionary<int, List<Sphere>>();

        public void Initialize()
        {
            // Zenject calls Initialize and Dispose, so the field-initialized handler is registered
            // for exactly the controller's lifetime.
            EventSubscriptions.Add<FieldInitializedEventHandler>();
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<FieldInitializedEventHandler>();
        }

        public void AddSphere(Sphere sphere)
        {
            if (!_spheres.ContainsKey(sphere.Index))
            {
                _spheres.Add(sphere.Index, new List<Sphere>());
            }
            _spheres[sphere.Index].Add(sphere);
        }

        public void SphereTurnOn(Sphere damagedSphere)
        {
            var isAllSpheresActive = true;
            // Stops at the first sphere that is not activated: if it is closed it is opened, and
            // the rest of the group waits for later calls.
            foreach (var sphere in _spheres[damagedSphere.Index])
            {
                if (sphere.State != SphereState.Activated)
                {
                    if (sphere.State == SphereState.Closed)
                    {
                        sphere.Open();
                    }
                    isAllSpheresActive = false;
                    break;
                }
            }

            if (!isAllSpheresActive)
            {
                return;
            }

            // Example: with groups 1 and 2, activating the last sphere of group 1 removes key 1,
            // then opens every sphere in group 2.
            _spheres.Remove(damagedSphere.Index);
            OpenMinIndexSpheres();
        }

        public void OpenMinIndexSpheres()
        {
            // Returns once no group is left, so the minimum lookup below never runs on an empty
            // key set.
            if (_spheres.Count == 0)
            {
                return;
            }

            var minIndex = Mathf.Min(_spheres.Keys.ToArray());
            var lockedSpheres = _spheres[minIndex];
            lockedSpheres.ForEach(s => s.Open());
        }
    }
}
