/// <summary>
/// Item property exposing only Flare, with no Initialize, unlike IFlareComponent.
/// </summary>
public interface IFlareable : IItemProperty
{
	void Flare();
}
