/// <summary>
/// A bonus panel is bound to one BonusType by Initialize, then shown or hidden by Show.
/// </summary>
public interface IBonusPanel
{
	void Initialize(BonusType bonusType);

	void Show(bool value);
}
