namespace Match3.Models.Seasons.Levels.Rows.Cells.Items.External
{
	/// <summary>
	/// Виды супер-бонусов для параметров элементов
	/// </summary>
	public enum ExternalSuperType
	{
		/// <summary>
		/// Horizontal is 0, so an unset super type reads as Horizontal.
		/// </summary>
		Horizontal,
		Vertical,
		Double,
		Color
	}
}
