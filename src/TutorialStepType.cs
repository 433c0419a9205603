/// <summary>
/// Steps take values by declaration order, from MakeCombination at zero to UseBonus at four.
/// </summary>
public enum TutorialStepType
{
	/// <summary>
	/// Сделать комбинацию
	/// </summary>
	MakeCombination,

	/// <summary>
	/// Клик по иконке синглового бонуса
	/// </summary>
	ClickSingleBonusIcon,

	/// <summary>
	/// Клик по иконке лайнового бонуса
	/// </summary>
	ClickLineBonusIcon,

	/// <summary>
	/// Клик по миксеру
	/// </summary>
	ClickMixerBonusIcon,

	/// <summary>
	/// Использовать бонус
	/// </summary>
	UseBonus
}
