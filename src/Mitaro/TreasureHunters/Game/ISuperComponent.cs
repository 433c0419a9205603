/*
 * Super-item state of an item: its SuperType set with a reason, graphics refresh, and the
 * super-long and two-super-long animations; ISuperable omits Initialize and RefreshGraphics.
 */
namespace Mitaro.TreasureHunters.Game
{
    public interface ISuperComponent
    {
        SuperType SuperType { get; }

        void Initialize();

        void RefreshGraphics();

        void SetSuperType(SuperType superType, SuperTypeSetReason setReason);

        void AnimateSuperLongExplosion();

        void AnimateTwoSuperLongCombination(BaseItem secondItem);
    }
}
