namespace Match3.Models.Seasons.Levels.Rows.Cells.Items.External
{
	/// <summary>
	/// Виды медальонов для параметров элементов
	/// </summary>
	public enum ExternalMedallionType
	{
		/// <summary>
		/// Cookie_1 is value 0, not 1; the suffix is not the value.
		/// </summary>
		Cookie_1,
		Cookie_2,
		Cookie_3
	}
}
