/// <summary>
/// Values are positional from zero, so reordering changes any stored quest type.
/// </summary>
public enum ViralQuestType
{
	/// <summary>
	/// Визуальный квест на вирал с друзьями
	/// </summary>
	Friends,

	/// <summary>
	/// Визуальный квест на выполнение уровней
	/// </summary>
	Levels,

	/// <summary>
	/// Визуальный квест на лайки в соц сетях (получение жизней)
	/// </summary>
	Social
}
