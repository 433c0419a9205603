/*
 * Super-type state of an item component: set it with a reason, redraw it, and animate single or
 * paired super-long explosions.
 */
using Game;
public interface ISuperComponent
{
	SuperType SuperType
	{
		get;
	}

	void Initialize();

	void RefreshGraphics();

	void SetSuperType(SuperType superType, SuperTypeSetReason setReason);

	void AnimateSuperLongExplosion();

	void AnimateTwoSuperLongCombination(BaseItem secondItem);
}
