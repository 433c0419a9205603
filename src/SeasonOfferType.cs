/// <summary>
/// Only member is VelvetSeason, so every uncast value is 0.
/// </summary>
public enum SeasonOfferType
{
	VelvetSeason
}
