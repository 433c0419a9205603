/*
 * Best scores panel sections by login state, with NotLogined first at 0.
 */
namespace Windows.Modules.BestScoresPanels.Sections
{
	public enum SectionId
	{
			NotLogined,
			InLoginProcess,
			Logined
	}
}
