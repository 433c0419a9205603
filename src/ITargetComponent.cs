/// <summary>
/// Set up once when the item is created.
/// </summary>
public interface ITargetComponent
{
	void Initialize();
}
