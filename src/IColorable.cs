/// <summary>
/// The same members as IColorComponent, exposed as an IItemProperty.
/// </summary>
public interface IColorable : IItemProperty
{
	bool CanMakeCombination
	{
		get;
	}

	bool CanBeDestroyedInCombination
	{
		get;
	}

	ItemColor Color
	{
		get;
	}

	void SetColor(ItemColor color);
}
