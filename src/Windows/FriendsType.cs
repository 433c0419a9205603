namespace Windows
{
	/// <summary>
	/// Invitable is zero and so is the default friends type.
	/// </summary>
	public enum FriendsType
	{
		/// <summary>
		/// Друзей, не юзающих наше приложение
		/// </summary>
		Invitable,

		/// <summary>
		/// Друзей, юзающих наше приложение
		/// </summary>
		App
	}
}
