/*
 * IItemProperty form of ISuperComponent, without Initialize and RefreshGraphics.
 */
using Game;
public interface ISuperable : IItemProperty
{
	SuperType SuperType
	{
		get;
	}

	void SetSuperType(SuperType superType, SuperTypeSetReason setReason);

	void AnimateSuperLongExplosion();

	void AnimateTwoSuperLongCombination(BaseItem secondItem);
}
