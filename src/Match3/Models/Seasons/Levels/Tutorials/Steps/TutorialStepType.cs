namespace Match3.Models.Seasons.Levels.Tutorials.Steps
{
	/// <summary>
	/// Виды шагов обучения
	/// </summary>
	public enum TutorialStepType
	{
		/// <summary>
		/// Swap is value 0 and therefore the default step type.
		/// </summary>
		Swap,
		SingleBonus,
		LineBonus,
		MixerBonus,
		UseBonus,
		Next,
	}
}
