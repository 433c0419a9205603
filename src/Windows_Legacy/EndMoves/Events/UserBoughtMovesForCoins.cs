/*
 * Empty event published when moves are bought with coins.
 */
namespace Windows_Legacy.EndMoves.Events
{
    public class UserBoughtMovesForCoins : IEvent
    {
    }
}
