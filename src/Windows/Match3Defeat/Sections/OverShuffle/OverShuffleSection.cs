/*
 * Over-shuffle defeat section with no behaviour beyond the shared Section's replay handling.
 */
namespace Windows.Match3Defeat.Sections.OverShuffle
{
    public class OverShuffleSection : Section
    {
        
    }
}
