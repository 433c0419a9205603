/*
 * Items that can carry a SuperId. The id is always set together with the reason for the change,
 * and the interface also triggers the super-long explosion and two-super combination animations.
 */
using Match3.Items.Components.Supers;
using Scenes.Match3.Items.Components.Supers;

namespace Match3.Items.Properties
{
    /// <summary>
    /// Interface of element superization
    /// </summary>
    public interface ISuperable
    {
        SuperId SuperId { get; }
        void SetSuperId(SuperId superId, SuperIdChangingReason setReason);
        void AnimateSuperLongExplosion();
        void AnimateTwoSuperLongCombination(IItem secondItem);
    }
}
