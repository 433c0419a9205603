namespace Social
{
	/// <summary>
	/// Get friends options.
	/// </summary>
	public class GetFriendsOptions
	{
		/// <summary>
		/// The in app.
		/// </summary>
		public bool InApp;
	}
}
