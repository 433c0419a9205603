/*
 * Empty event that marks the end of a booster's effect.
 */
namespace Digger.Events
{
    public class BoosterActionFinished
    {
    }
}
