/*
 * An empty marker class whose instance signals a coin purchase of moves.
 */
namespace Windows.EndMoves.Events
{
    public class UserBoughtMovesForCoins
    {
        
    }
}
