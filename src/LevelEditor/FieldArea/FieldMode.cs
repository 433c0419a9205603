namespace LevelEditor.FieldArea
{
	/// <summary>
	/// Режимы поля левел-редактора.
	/// </summary>
	public enum FieldMode
	{
		/// <summary>
		/// Normal is the first member, so default(FieldMode) is Normal.
		/// </summary>
		Normal,
		TransparentBlockers,
		Treasures
	}
}
