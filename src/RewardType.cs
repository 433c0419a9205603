/// <summary>
/// Nine reward kinds valued 0 to 8; Coins is 0 and the default.
/// </summary>
public enum RewardType
{
	Coins,
	SingleBonus,
	LineBonus,
	MixerBonus,
	Lives,
	Moves,
	CoinsAndBonuses,
	CoinsAndBonuses2,
	Paywall
}
