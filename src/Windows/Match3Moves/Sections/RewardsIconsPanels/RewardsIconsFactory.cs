/*
 * Creates a reward icon by loading the prefab named after the reward type under the WithoutFree
 * rewards icons folder and instantiating it through the container; for example, Cross gives
 * .../RewardsIcons/CrossRewardIcon.
 */
namespace Windows.Match3Moves.Sections.RewardsIconsPanels
{
    using System;
    using Utils.Factories;
    using Zenject;
    
    public class RewardsIconsFactory : Factory<RewardIcon, RewardsIconsFactoryParams>
    {
        public RewardsIconsFactory(DiContainer container) : base(container) {}
        
        
        public override RewardIcon Create(RewardsIconsFactoryParams factoryParams = null)
        {
            // Null params throw because the path needs a reward type.
            if (factoryParams == null)
            {
                throw new Exception("null params in rewards icons factory");
            }
            
            var resourceName = "Modules/Windows/Windows/Match3Moves/Sections/WithoutFree/RewardsIconsPanels/RewardsIcons/" + factoryParams.RewardRewardType + "RewardIcon";
            return _container.InstantiatePrefabResourceForComponent<RewardIcon>(resourceName);
        }
    }
}
