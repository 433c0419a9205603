/*
 * Holds per-level flags about bonus, moves and bank-window activity. WriteLevelEvent sets them,
 * Reset clears them, and NeedToShowOffer combines them with the current coin balance.
 */
using Coins;
using Currency;

namespace TemporalOffers
{
    public class LevelEvents
    {
        private readonly ICoinsController _coinsController;

        public bool IsUserBoughtBonus;
        public bool IsUserUsedBonus;
        public bool IsUserUsedLastBonus;
        public bool IsUserBoughtMoves;
        public bool IsUserCancelledBankWindowForBonuses;
        public bool IsUserCancelledBankWindowForMoves;
        
        public LevelEvents(ICoinsController coinsController)
        {
            _coinsController = coinsController;
        }

        public bool NeedToShowOffer
        {
            get
            {
                // Because && binds tighter than ||, this is true in any of these cases: a bonus
                // was both bought and used, the last bonus was used, moves were bought while coins
                // are below 400 (399 qualifies, 400 does not), or the bank window was cancelled
                // for bonuses or for moves.
                return IsUserBoughtBonus && IsUserUsedBonus ||
                       IsUserUsedLastBonus ||
                       IsUserBoughtMoves && _coinsController.GetCoinsCount() < 400 ||
                       IsUserCancelledBankWindowForBonuses ||
                       IsUserCancelledBankWindowForMoves;
            }
        }
        
        public void Reset()
        {
            IsUserBoughtBonus = false;
            IsUserUsedBonus = false;
            IsUserUsedLastBonus = false;
            IsUserBoughtMoves = false;
            IsUserCancelledBankWindowForBonuses = false;
            IsUserCancelledBankWindowForMoves = false;
        }
    }
}
