/*
 * Lists the two lives modes, Real and Fake; Real is the default.
 */
namespace TopPanels.Lives
{
	public enum LivesMode
	{
		Real,
		Fake
	}
}
