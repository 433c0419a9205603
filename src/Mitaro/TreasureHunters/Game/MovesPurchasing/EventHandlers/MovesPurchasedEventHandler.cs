/*
 * Counts every UserBoughtMovesForCoins event by asking the moves-purchases controller to raise its
 * purchase count; MovesPurchasesController subscribes this handler in its Initialize.
 */
using Mitaro.TreasureHunters.Windows.EndMoves.Events;

namespace Mitaro.TreasureHunters.Game.MovesPurchasing.EventHandlers
{
    public class MovesPurchasedEventHandler : IEventHandler<UserBoughtMovesForCoins>
    {
        private readonly IMovesPurchasesController _movesPurchasesController;

        public MovesPurchasedEventHandler(IMovesPurchasesController movesPurchasesController)
        {
            _movesPurchasesController = movesPurchasesController;
        }

        public void Handle(UserBoughtMovesForCoins eventMessage)
        {
            _movesPurchasesController.IncreasePurchasesCount();
        }
    }
}
