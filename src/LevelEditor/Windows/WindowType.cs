/*
 * Identifies level editor windows, mostly drop and generation settings, plus confirmation, task
 * selection and opening a season level.
 */
namespace LevelEditor.Windows
{
	/// <summary>
	/// Виды окон
	/// </summary>
	public enum WindowType
	{
		TaskSelecting,
		DownItemsDropSettings,
		MedallionsDropSettings,
		SpiritsDropSettings,
		BombsDropSettings,
		Confirm,
		ParrotGenerationSettings,
		MarksDropSettings,
		CatGenerationSettings,
		BugGenerationSettings,
		OwlGenerationSettings,
		OpenSeasonLevel
	}
}
