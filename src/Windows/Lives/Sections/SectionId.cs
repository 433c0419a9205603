/*
 * Lives window sections: WithFree (0) or WithoutFree (1).
 */
namespace Windows.Lives.Sections
{
	public enum SectionId
	{
			WithFree,
			WithoutFree
	}
}
