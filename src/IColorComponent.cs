/// <summary>
/// Item colour with a setter and flags for combining and combination destruction.
/// </summary>
public interface IColorComponent
{
	ItemColor Color
	{
		get;
	}

	bool CanMakeCombination
	{
		get;
	}

	bool CanBeDestroyedInCombination
	{
		get;
	}

	void SetColor(ItemColor color);
}
