/*
 * Moves-window section without a free option; on initialization it fills its reward icons panel
 * with the reward types of the inherited reward.
 */
using JetBrains.Annotations;
using Windows.Match3Moves.Sections.RewardsIconsPanels;
using UnityEngine;

namespace Windows.Match3Moves.Sections.WithoutFree
{
    [UsedImplicitly]
    public class SectionWithoutFree : Section
    {
        [SerializeField] private RewardsIconsPanel _rewardsIconsPanel;

        protected override void Initialize()
        {
            base.Initialize();
            _rewardsIconsPanel.Setup(_reward.RewardsRewardTypes);
        }
    }
}
