/*
 * Records what the player did during the current level into the shared LevelEvents flags that
 * NeedToShowOffer reads: using or buying a bonus, buying moves for coins, or closing the bank
 * window without buying. Each handler only sets flags to true; ResetLevelEvents clears them when
 * the Game scene starts.
 */
using Bonuses.Events;
using Game.Bonuses;
using Game.Bonuses.Events;
using Payment;
using Windows.Bank.Events;
using Windows.EndMoves.Events;

namespace TemporalOffers.EventHandlers
{
    public class WriteLevelEvent :
        IEventHandler<PlayerUsedBonus>,
        IEventHandler<UserBoughtMovesForCoins>,
        IEventHandler<UserClosedBankWindow>,
        IEventHandler<UserBoughtBonus>
    {
        private readonly LevelEvents _levelEvents;
        private readonly Bonuses.IBonusesController _bonusesController;

        public WriteLevelEvent(LevelEvents levelEvents, Bonuses.IBonusesController bonusesController)
        {
            _levelEvents = levelEvents;
            _bonusesController = bonusesController;
        }

        public void Handle(UserClosedBankWindow eventMessage)
        {
            // Closing after a purchase records nothing. An unpurchased close sets a flag only when
            // the call reason was moves or a bonus; other reasons are ignored.
            if (eventMessage.IsPurchased) return;

            switch (eventMessage.CallReason)
            {
                case TransactionReason.Moves:
                    _levelEvents.IsUserCancelledBankWindowForMoves = true;
                    break;
                case TransactionReason.Bonus:
                    _levelEvents.IsUserCancelledBankWindowForBonuses = true;
                    break;
            }
        }

        public void Handle(UserBoughtMovesForCoins eventMessage)
        {
            _levelEvents.IsUserBoughtMoves = true;
        }

        public void Handle(PlayerUsedBonus eventMessage)
        {
            _levelEvents.IsUserUsedBonus = true;

            // If the count for this bonus type is 0 when the event is handled, the use also counts
            // as using the last bonus.
            if (_bonusesController.GetBonusCount(eventMessage.BonusType) == 0)
            {
                _levelEvents.IsUserUsedLastBonus = true;
            }
        }

        public void Handle(UserBoughtBonus eventMessage)
        {
            _levelEvents.IsUserBoughtBonus = true;
        }
    }
}
