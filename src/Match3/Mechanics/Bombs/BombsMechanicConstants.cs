/*
 * Holds the turns added to bomb timers when the player buys time.
 */
namespace Match3.Mechanics.Bombs
{
    public class BombsMechanicConstants
    {
        public const int BUYING_TIMER = 3;
    }
}
