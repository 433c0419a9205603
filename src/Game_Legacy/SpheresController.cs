/*
 * Groups spheres by Index and drives their progress. All spheres of the lowest remaining Index are
 * opened together, and each activation rechecks its group. Once a whole group is Activated it is
 * dropped and the next lowest Index opens. Initialize and Dispose add and remove the
 * FieldInitializedEventHandler subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Game_Legacy
{
    public class SpheresController : IInitializable, IDisposable
    {
        #region Private variables

        /// <summary>
        /// Maps Index to spheres in registration order; that order decides which Closed sphere
        /// SphereTurnOn opens first.
        /// </summary>
        private Dictionary<int, List<Sphere>> _spheres = new Dictionary<int, List<Sphere>>();

        #endregion
        
        public void Initialize()
        {
            EventSubscriptions.Add<Game_Legacy.Mechanics.EventHandlers.Sphere.FieldInitializedEventHandler>();
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<Game_Legacy.Mechanics.EventHandlers.Sphere.FieldInitializedEventHandler>();
        }

        public void AddSphere(Sphere sphere)
        {
            // The list for an Index is created on its first sphere, so AddSphere accepts any Index
            // in any order.
            if(_spheres.ContainsKey(sphere.Index) == false)
            {
                _spheres.Add(sphere.Index, new List<Sphere>());
            }

            _spheres[sphere.Index].Add(sphere);
        }

        public void SphereTurnOn(Sphere damagedSphere)
        {
            bool isCompleted = true;
            // Stops at the first sphere that is not Activated, opening it if still Closed; the
            // group counts as done only when all are Activated.
            foreach (Sphere sphere in _spheres[damagedSphere.Index])
            {
                if(sphere.State != SphereState.Activated)
                {
                    if (sphere.State == SphereState.Closed)
                    {
                        sphere.Open();
                    }

                    isCompleted = false;
                    break;
                }
            }

            if (isCompleted == false)
            {
                return;
            }

            // Removing the finished group keeps it out of the Min below, e.g. with groups 1 and 2,
            // finishing group 1 opens group 2.
            _spheres.Remove(damagedSphere.Index);

            OpenMinIndexSpheres();
        }

        public void OpenMinIndexSpheres()
        {
            if(_spheres.Count == 0)
            {
                // No groups left means every group has been completed, so there is nothing to
                // open.
                return;
            }

            List<Sphere> spheres = _spheres[Mathf.Min(_spheres.Keys.ToArray())];
            spheres.ForEach(s =>
            {
                s.Open();
            });
        }
    }
}
