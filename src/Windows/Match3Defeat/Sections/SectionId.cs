/*
 * Defeat window sections: Classic (0) or OverShuffle (1).
 */
namespace Windows.Match3Defeat.Sections
{
	public enum SectionId
	{
		Classic,
		OverShuffle
	}
}
