/*
 * Four paywall sections, from Classic (0) through AceInTheHole (3).
 */
namespace Windows.Match3Paywall.Sections
{
	public enum SectionId
	{
			Classic,
			OnlyWin,
			GetFree,
			AceInTheHole
	}
}
