/*
 * Keeps sphere groups keyed by index and opens them one group at a time, lowest index first.
 * Spheres register during their Setup. When SceneHasBeenAnimated fires, the lowest group opens.
 * Each finished group is then dropped and the next lowest group is opened.
 */
using Scenes.Match3.Match3Animation;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Match3.Items.Main.Spheres
{
    public class SpheresManager
    {
        /// <summary>
        /// Each list holds spheres in the order they were added, which is the order SphereTurnOn
        /// walks them.
        /// </summary>
        private readonly Dictionary<int, List<Sphere>> _spheres
            = new Dictionary<int, List<Sphere>>();

        private SceneHasBeenAnimated _sceneHasBeenAnimated;

        /// <summary>
        /// Neither flag is ever reset, so Initialize and Dispose each take effect once per manager.
        /// </summary>
        private bool _isInitialized;

        private bool _isDisposed;

        public SpheresManager(SceneHasBeenAnimated sceneHasBeenAnimated)
        {
            _sceneHasBeenAnimated = sceneHasBeenAnimated;
        }

        public void Initialize()
        {
            if (_isInitialized)
            {
                return;
            }

            _isInitialized = true;
            _sceneHasBeenAnimated += OnSceneHasBeenAnimated;
        }

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            _sceneHasBeenAnimated -= OnSceneHasBeenAnimated;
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
        /// Walks the group and stops at the first sphere that is not Activated. If that sphere is
        /// still closed it is opened, and the group stays. For example, with group 1 as [Activated,
        /// Closed], the second sphere opens.
        /// </summary>
        public void SphereTurnOn(Sphere damagedSphere)
        {
            var allOpened = true;

            // damagedSphere.Index must still be a key, since indexing a removed group throws
            // KeyNotFoundException.
            foreach (var sphere in _spheres[damagedSphere.Index])
            {
                if (sphere.State == SphereState.Activated)
                {
                    continue;
                }

                if (sphere.State == SphereState.Closed)
                {
                    sphere.Open();
                }

                allOpened = false;
                break;
            }

            if (!allOpened)
            {
                return;
            }

            // Every sphere in the group is Activated, so the group is removed and the lowest
            // remaining index opens. For example, if groups 2 and 5 are left after group 1 ends,
            // group 2 opens.
            _spheres.Remove(damagedSphere.Index);
            OpenMinIndexSpheres();
        }

        private void OpenMinIndexSpheres()
        {
            if (_spheres.Count == 0)
            {
                return;
            }

            // Every sphere in that group is opened, whatever its state.
            var minIndex = Mathf.Min(_spheres.Keys.ToArray());
            var minIndexSpheres = _spheres[minIndex];

            minIndexSpheres.ForEach(s => s.Open());
        }

        private void OnSceneHasBeenAnimated()
        {
            OpenMinIndexSpheres();
        }
    }
}
