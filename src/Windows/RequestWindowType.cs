namespace Windows
{
	/// <summary>
	/// The type of requests
	/// </summary>
	public enum RequestWindowType
	{
		/// <summary>
		/// Lives request
		/// </summary>
		Lives,

		/// <summary>
		/// Moves request
		/// </summary>
		Moves
	}
}
