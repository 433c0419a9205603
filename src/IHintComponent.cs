/// <summary>
/// Starts and stops an item hint; the component twin of IHintable.
/// </summary>
public interface IHintComponent
{
	void StartHint();

	void StopHint();
}
