/// <summary>
/// Для разных типов окон, будем показывать разных людей
/// </summary>
public enum TopPersonMode
{
	/// <summary>
	/// В окнах старта уровня и выигрыша
	/// </summary>
	FromLevelStartAndWinWindows,

	/// <summary>
	/// В окне чемпионата
	/// </summary>
	FromChampionWindow
}
