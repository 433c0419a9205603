namespace Match3.Models.Seasons.Levels.Rows.Cells.Items.External
{
	/// <summary>
	/// Виды предметов для параметров элементов
	/// </summary>
	public enum ExternalDownItemType
	{
		/// <summary>
		/// Sock is value 0 and therefore the default item type.
		/// </summary>
		Sock,
		Cap,
		Candy
	}
}
