/*
 * Zenject signal carrying the new scratch lottery ticket count as an int after each assignment.
 */
namespace Models.Roots.Players.Resources.ScratchLotteryTickets.Signals
{
    using Zenject;

    public class ScratchLotteryTicketsCountHasBeenChanged : Signal<ScratchLotteryTicketsCountHasBeenChanged, int>
    {
    }
}
