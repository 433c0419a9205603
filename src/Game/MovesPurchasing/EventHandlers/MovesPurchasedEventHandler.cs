/*
 * Adds one to the moves purchase counter each time a UserBoughtMovesForCoins event is handled; the
 * event's contents are not read.
 */
using Windows.EndMoves.Events;

namespace Game.MovesPurchasing.EventHandlers {
    public class MovesPurchasedEventHandler : IEventHandler<UserBoughtMovesForCoins> {
        private readonly IMovesPurchasesController _movesPurchasesController;

        public MovesPurchasedEventHandler(IMovesPurchasesController movesPurchasesController) {
            _movesPurchasesController = movesPurchasesController;
        }

        public void Handle(UserBoughtMovesForCoins eventMessage) {
            _movesPurchasesController.IncreasePurchasesCount();
        }
    }
}
