namespace LevelEditor
{
	/// <summary>
	/// Виды кнопки мыши.
	/// </summary>
	public enum MouseButtonType
	{
		/// <summary>
		/// Left is value 0 and therefore the default button.
		/// </summary>
		Left,
		Right
	}
}
