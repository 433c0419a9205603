/*
 * Component that the reward icons factory looks up on each icon prefab.
 */
namespace Windows.Match3Moves.Sections.RewardsIconsPanels
{
    using Utils;
    
    public class RewardIcon : MonoBeh {}
}
