/// <summary>
/// Ten combination kinds valued 0 to 9, with Other last at 9.
/// </summary>
public enum CombinationType
{
	Simple,
	Cross,
	LongHorizontal,
	LongVertical,
	SuperLong,
	SwapTwoSuperLong,
	SwapSuperLongAndNotSuperLong,
	LineBonus,
	PostWin,
	Other
}
