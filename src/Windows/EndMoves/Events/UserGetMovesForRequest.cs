/*
 * An empty marker class that signals moves were obtained by request.
 */
namespace Windows.EndMoves.Events
{
    public class UserGetMovesForRequest
    {
        
    }
}
