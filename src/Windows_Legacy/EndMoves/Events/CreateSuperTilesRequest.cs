/*
 * Event published after a coin purchase of moves whose price tier includes super tiles.
 */
namespace Windows_Legacy.EndMoves.Events
{
    public class CreateSuperTilesRequest : IEvent
    {
        /// <summary>
        /// Holds the tier's own Items array, passed through directly.
        /// </summary>
        public readonly EndMovesWindow.AdditionalReward.Type[] SelectedRewardItems;

        public CreateSuperTilesRequest(EndMovesWindow.AdditionalReward.Type[] selectedRewardItems)
        {
            SelectedRewardItems = selectedRewardItems;
        }
    }
}
