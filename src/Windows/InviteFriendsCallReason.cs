namespace Windows
{
	/// <summary>
	/// Values follow declaration order; the window-specific reasons are numbered three to five.
	/// </summary>
	public enum InviteFriendsCallReason
	{
		Popup,
		Click,
		FromViralQuest,

		/// <summary>
		/// Из стартового окна попапов перед тем, как запустить игровое окно
		/// </summary>
		LevelStartWindow,

		/// <summary>
		/// Из окна, когда игрок победил
		/// </summary>
		LevelWinWindow,

		/// <summary>
		/// Когда ходы закончились
		/// </summary>
		FromEndMovesWindow
	}
}
