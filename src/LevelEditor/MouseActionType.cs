namespace LevelEditor
{
	/// <summary>
	/// Виды действия мыши.
	/// </summary>
	public enum MouseActionType
	{
		/// <summary>
		/// Passed with MouseButtonType to IDrawer.Draw to choose the drawing action.
		/// </summary>
		Click,
		Enter
	}
}
