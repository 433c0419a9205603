/*
 * Bonus selection state: select or unselect a type, then apply it to an item with a completion
 * callback and a call reason.
 */
using System;

public interface IBonusesController
{
	bool IsBonusSelected
	{
		get;
	}

	bool IsBonusUsing
	{
		get;
	}

	BonusesControllerType ControllerType
	{
		get;
	}

	void SelectBonus(BonusType bonusType);

	void UnselectBonus();

	void UseBonusOnItem(BaseItem item, Action callback, Windows.UseBonusCallReason callReason);

	void FocusBonus(BonusType bonusType);
}
