/// <summary>
/// Component form of selection, with Initialize alongside Select(bool).
/// </summary>
public interface ISelectComponent
{
	void Select(bool value);

	void Initialize();
}
