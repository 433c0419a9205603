/*
 * Instantiates the panel section prefab for a reward kind. The prefab path is built from the
 * RewardId name; for example, Coins gives Modules/Rewards/Panel/Sections/CoinsSection.
 */
using System;
using Object = UnityEngine.Object;
using Resources = UnityEngine.Resources;
using Utils.Factories;
using Zenject;

namespace Rewards.Panel.Sections
{
    public class SectionsFactory : Factory<Section, SectionsFactoryParams>
    {
        public SectionsFactory(DiContainer container) : base(container)
        { }

        public override Section Create(SectionsFactoryParams factoryParams = null)
        {
            if (factoryParams == null)
            {
                throw new Exception("null params in sections factory");
            }
            
            string path = string.Format("Modules/Rewards/Panel/Sections/{0}Section", factoryParams.RewardId);
            var sectionPrefab = Resources.Load<UnityEngine.GameObject>(path);
            // Object.Instantiate does not go through the container, so no injection happens, and
            // the caller must still call Initialize(reward). A missing prefab throws, and a prefab
            // without a Section component returns null.
            return Object.Instantiate(sectionPrefab).GetComponent<Section>();
        }
    }

    public class SectionsFactoryParams : IFactoryParams
    {
        public readonly RewardId RewardId;

        public SectionsFactoryParams(RewardId rewardId)
        {
            RewardId = rewardId;
        }
    }
}
