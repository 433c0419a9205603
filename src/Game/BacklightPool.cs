/*
 * Pool of Backlight instances; BasePool<Backlight> supplies all the behaviour.
 */
namespace Game
{
    public class BacklightPool : BasePool<Backlight>
    {
    }
}
