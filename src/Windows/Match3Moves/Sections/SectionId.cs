/*
 * Moves window sections WithFree (0) and WithoutFree (1), a separate type from the lives window's.
 */
namespace Windows.Match3Moves.Sections
{
	public enum SectionId
	{
			WithFree,
			WithoutFree
	}
}
