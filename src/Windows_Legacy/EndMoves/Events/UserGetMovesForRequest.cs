/*
 * Empty event published when moves are gained through a friend request.
 */
namespace Windows_Legacy.EndMoves.Events
{
    public class UserGetMovesForRequest : IEvent
    {
    }
}
