/*
 * Super-item behavior in two forms: ISuperComponent, which adds Initialize and RefreshGraphics,
 * and ISuperable, the item-property form without them. Both expose the current SuperId, change it
 * together with a SuperTypeSetReason, and animate a super-long explosion or a two-super-long
 * combination with a second item.
 */
using Game_Legacy.Damage;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;

namespace Game_Legacy
{
    public interface ISuperComponent
    {
        SuperId SuperId { get; }

        void Initialize();
        void RefreshGraphics();
        void SetSuperType(SuperId superId, SuperTypeSetReason setReason);
        void AnimateSuperLongExplosion();
        void AnimateTwoSuperLongCombination(BaseItem secondItem);
    }

    public interface ISuperable : IItemProperty
    {
        SuperId SuperId { get; }

        void SetSuperType(SuperId superId, SuperTypeSetReason setReason);
        void AnimateSuperLongExplosion();
        void AnimateTwoSuperLongCombination(BaseItem secondItem);
    }
}
