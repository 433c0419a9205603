/*
 * Creates level views by type through the container, so their injected fields are filled. Each
 * type's prefab is loaded from resources the first time it is asked for, then cached for later
 * calls. Only Normal and Paywall map to a path; any other type throws.
 */
using System;
using System.Collections.Generic;
using Utils;
using Utils.Extensions;
using Utils.Factories;
using Zenject;
using Object = UnityEngine.Object;

namespace Map.Levels
{
    public class LevelsFactory : Factory<Level, LevelsFactoryParams>
    {
        #region Fields

        /// <summary>
        /// One cached prefab per level type, kept for the factory's lifetime.
        /// </summary>
        private readonly Dictionary<LevelType, UnityEngine.GameObject> _prefabs =
            new Dictionary<LevelType, UnityEngine.GameObject>();

        #endregion


        #region ClassLifeCycle

        public LevelsFactory(DiContainer container) : base(container)
        {
        }

        #endregion


        #region Methods

        public override Level Create(LevelsFactoryParams factoryParams = null)
        {
            if (factoryParams == null)
            {
                throw new Exception("null params in levels factory");
            }
            
            // With 20 normal levels created in a row, the resource is loaded once and the cached
            // prefab is reused 19 times.
            if (!_prefabs.ContainsKey(factoryParams.LevelType))
            {
                _prefabs[factoryParams.LevelType] = LoadPrefab(factoryParams.LevelType);
            }

            // The returned view is neither set up nor parented yet; callers do that through its
            // Setup.
            return _container.InstantiatePrefabForComponent<Level>(_prefabs[factoryParams.LevelType]);
        }

        private static UnityEngine.GameObject LoadPrefab(LevelType levelType)
        {
            string path;

            switch (levelType)
            {
                case LevelType.Normal:
                    path = "Scenes/Map/Levels/ClassicLevel";
                    break;
                
                case LevelType.Paywall:
                    path = "Scenes/Map/Levels/PaywallLevel";
                    break;
                
                default:
                    throw new Exception("cant find path to level prefab resource {0}".FormatString(levelType));
            }

            return UnityEngine.Resources.Load<UnityEngine.GameObject>(path);
        }

        #endregion
    }

    /// <summary>
    /// Immutable choice of which level type Create builds.
    /// </summary>
    public class LevelsFactoryParams : IFactoryParams
    {
        #region Fields

        public readonly LevelType LevelType;

        #endregion


        #region ClassLifeCycle

        public LevelsFactoryParams(LevelType levelType)
        {
            LevelType = levelType;
        }

        #endregion
    }
}
