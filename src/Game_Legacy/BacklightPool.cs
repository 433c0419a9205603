/*
 * Declares a pool of Backlight instances on top of BasePool, adding no members.
 */
namespace Game_Legacy
{
    public class BacklightPool : BasePool<Backlight>
    {
    }
}
