/// <summary>
/// Item property that toggles selection on or off.
/// </summary>
public interface ISelectable : IItemProperty
{
	void Select(bool value);
}
