/*
 * Generates items, returning a bool, and announces each one through a settable delegate.
 */
using System;
using Game;

public interface IItemsGenerator
{
	Action<BaseItem> OnItemGenerated
	{
		get;
		set;
	}

	bool GenerateItems();

	void ResetColumnHeights();
}
