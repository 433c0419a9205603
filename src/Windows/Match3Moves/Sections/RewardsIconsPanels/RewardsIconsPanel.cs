/*
 * Fills a panel with one icon per reward type, in the given order, creating each from the injected
 * factory and appending it under the icons parent.
 */
namespace Windows.Match3Moves.Sections.RewardsIconsPanels
{
    using System.Collections.Generic;
    using UnityEngine;
    using Utils;
    using Utils.Extensions;
    using Utils.Factories;
    using Zenject;
    
    public class RewardsIconsPanel : MonoBeh
    {
        [Inject] private readonly RewardsIconsFactory _rewardsIconsFactory;
        [SerializeField] private Transform _rewardsIconsParentTransform;
        
        
        public void Setup(IEnumerable<Match3MovesWindowConstants.Reward.RewardType> rewardsTypes)
        {
            // Earlier icons are not cleared, so calling Setup twice adds a second set.
            foreach (var rewardRewardType in rewardsTypes)
            {
                _rewardsIconsFactory.Create(new RewardsIconsFactoryParams(rewardRewardType)).transform
                    .UnderTransform(_rewardsIconsParentTransform).ToLocalZero().ToOneScale().SetAsLastSibling();
            }
        }
    }
}
