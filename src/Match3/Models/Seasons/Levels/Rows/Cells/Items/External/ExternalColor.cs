namespace Match3.Models.Seasons.Levels.Rows.Cells.Items.External
{
	/// <summary>
	/// Виды цветов для параметров элементов
	/// </summary>
	public enum ExternalColor
	{
		/// <summary>
		/// Any is value 0, so an unset color means Any.
		/// </summary>
		Any,
		Red,
		Blue,
		Green,
		Orange,
		Yellow,
		Purple
	}
}
