namespace Map.Scrolling
{
	/// <summary>
	/// Границы скроллинга
	/// </summary>
	public enum ScrollBorder
	{
		/// <summary>
		/// Top is value 0, so an unset border reads as Top.
		/// </summary>
		Top,
		Bottom
	}
}
