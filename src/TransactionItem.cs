/// <summary>
/// Types of purchased items
/// </summary>
public enum TransactionItem
{
	None,
	BonusPackage1,
	BonusPackage2,
	BonusPackage3,
	BonusPackage4,
	BonusPackage5,
	BonusPackage6,
	BonusPackage7,
	BonusPackage8,
	Moves,
	Lives,
	Season,
	Owl,
	Bomb,
	Cats,
	Sands,
	BonusSingle,
	BonusLine,
	BonusMixer
}
