/// <summary>
/// IItemProperty form of IHintComponent, with the same start and stop pair.
/// </summary>
public interface IHintable : IItemProperty
{
	void StartHint();

	void StopHint();
}
