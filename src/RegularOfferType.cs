/// <summary>
/// Four regular offers valued 0 to 3, with Novice first.
/// </summary>
public enum RegularOfferType
{
	Novice,
	Adventure,
	Fairytale,
	AceInTheHole
}
