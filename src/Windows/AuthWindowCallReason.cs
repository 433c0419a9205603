namespace Windows
{
	/// <summary>
	/// Перечень причин для вывода окна авторизации
	/// </summary>
	public enum AuthWindowCallReason
	{
		/// <summary>
		/// Из startWindow
		/// </summary>
		PlayButton,

		/// <summary>
		/// Из меню
		/// </summary>
		InviteFriendsFromMap,

		/// <summary>
		/// Выиграл игру
		/// </summary>
		WinGame,

		/// <summary>
		/// Из трекинга соцсетевых задач
		/// </summary>
		AppTask,

		/// <summary>
		/// LivesWindow and EndMoves follow AppTask in order and take values four and five.
		/// </summary>
		LivesWindow,

		EndMoves
	}
}
