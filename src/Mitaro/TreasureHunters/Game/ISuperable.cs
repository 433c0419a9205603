/*
 * IItemProperty form of the super-item contract, lacking the Initialize and RefreshGraphics that
 * ISuperComponent adds.
 */
namespace Mitaro.TreasureHunters.Game
{
    public interface ISuperable : IItemProperty
    {
        SuperType SuperType { get; }

        void SetSuperType(SuperType superType, SuperTypeSetReason setReason);

        void AnimateSuperLongExplosion();

        void AnimateTwoSuperLongCombination(BaseItem secondItem);
    }
}
