/*
 * Builds a clouds screen state view from a prefab resource chosen by state id, with the container
 * filling its injected fields. It then parents the view under the scene object tagged
 * CloudsScreenStatesParent at local zero. Params are required even though the signature defaults
 * them to null.
 */
using System;
using Utils;
using Utils.Factories;
using Zenject;

namespace Map.Clouds.Screen.States
{
    public class CloudsScreenStatesFactory : Factory<CloudsScreenState, CloudsScreenStatesFactoryParams>
    {
        #region ClassLifeCycle

        public CloudsScreenStatesFactory(DiContainer container) : base(container)
        {
        }

        #endregion


        #region Methods

        public override CloudsScreenState Create(CloudsScreenStatesFactoryParams factoryParams = null)
        {
            // The id selects the prefab path, so there is nothing to build without params.
            if (factoryParams == null)
            {
                throw new Exception("null params in clouds screen states factory");
            }

            // The path uses the id's enum name, so each id needs a prefab named after it with a
            // State suffix in this resources folder.
            var instance = _container.InstantiatePrefabResourceForComponent<CloudsScreenState>(
                $"Scenes/Map/Clouds/Screen/{factoryParams.CloudsScreenStateId}State");

            var parentTransform = TaggedObjects.GetObjectWithId("CloudsScreenStatesParent").transform;

            // Reparenting then zeroing the local position puts the state exactly on the tagged
            // parent.
            instance.transform.UnderTransform(parentTransform).ToLocalZero();

            return instance;
        }

        #endregion
    }

    /// <summary>
    /// Immutable carrier of the state id that Create turns into a resource path.
    /// </summary>
    public class CloudsScreenStatesFactoryParams : IFactoryParams
    {
        #region Fields

        public readonly CloudsScreenStateId CloudsScreenStateId;

        #endregion


        #region ClassLifeCycle

        public CloudsScreenStatesFactoryParams(CloudsScreenStateId cloudsScreenStateId)
        {
            CloudsScreenStateId = cloudsScreenStateId;
        }

        #endregion
    }
}
