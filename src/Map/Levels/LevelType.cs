namespace Map.Levels
{
	/// <summary>
	/// Виды уровней
	/// </summary>
	public enum LevelType
	{
		/// <summary>
		/// Spelled Paywall here but PayWall in Legacy.LevelType; Enum.Parse is case-sensitive by
		/// default.
		/// </summary>
		Normal,
		Paywall
	}
}
