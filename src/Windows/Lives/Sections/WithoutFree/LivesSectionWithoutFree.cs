/*
 * Lives section that adds nothing to the base and offers only the coin purchase.
 */
namespace Windows.Lives.Sections.WithoutFree
{
    public class LivesSectionWithoutFree : Section
    {

    }
}
