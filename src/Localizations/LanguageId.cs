namespace Localizations
{
	/// <summary>
	/// Виды языков локализации
	/// </summary>
	public enum LanguageId
	{
		/// <summary>
		/// Ru is value 0 and the default; En is 1.
		/// </summary>
		Ru,
		En
	}
}
