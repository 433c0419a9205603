namespace Map
{
	/// <summary>
	/// Режим старта уровня со смещением на карте
	/// </summary>
	public enum MapStartMode
	{
		/// <summary>
		/// Classic is value 0 and therefore the default for an unset mode.
		/// </summary>
		Classic,
		MoveAndStartLevel,
		MoveButDontStartLevel,
		SwitchSeason
	}
}
