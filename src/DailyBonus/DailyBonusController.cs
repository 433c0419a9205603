/*
 * Runs a seven-step daily reward cycle saved in DailyBonusDataHolder. Initialize must run first,
 * because every other method reads the holder it creates. A bonus is claimable only on the
 * calendar day after the last claim. To claim, the caller takes that day's reward, passes it to
 * ConsumeReward and then calls IncreaseAndWriteDayAndDate. UpdateSavedData runs again on every
 * unpause and restarts a lapsed streak.
 */
using System;
using Bonuses;
using Coins;
using DailyBonus.EventHandlers;
using Pause.Events;
using Rewards;
using UnityEngine;
using Windows.ScratchLottery;
using Windows.ScratchLottery.Events;
using Zenject;
using Currency;

namespace DailyBonus
{
    public class DailyBonusController : IDailyBonusController, IInitializable
    {
        /// <summary>
        /// Length of REWARDS; the day index wraps to 0 when it reaches this.
        /// </summary>
        private const int MAX_DAY = 7;

        /// <summary>
        /// Indexed by CurrentDailyBonusDay; any streak reset returns play to index 0.
        /// </summary>
        private static readonly DailyBonusRewardData[] REWARDS =
        {
            new DailyBonusRewardData(RewardType.Coins, 10),
            new DailyBonusRewardData(RewardType.Moves, 3),
            new DailyBonusRewardData(RewardType.MixerBonus, 1),
            new DailyBonusRewardData(RewardType.ScratchLotteryTicket, 1),
            new DailyBonusRewardData(RewardType.SingleBonus, 1),
            new DailyBonusRewardData(RewardType.LineBonus, 1),
            new DailyBonusRewardData(RewardType.Coins, 100)
        };

        private readonly IBonusesController _bonusesController;
        private readonly ICoinsController _coinsController;
        private readonly ScratchLotteryController _scratchLotteryController;

        private DailyBonusDataHolder _dataHolder;

        public DailyBonusController(IBonusesController bonusesController, ICoinsController coinsController,
            ScratchLotteryController scratchLotteryController)
        {
            _bonusesController = bonusesController;
            _coinsController = coinsController;
            _scratchLotteryController = scratchLotteryController;
        }

        #region IInitializable implementation

        public void Initialize()
        {
            // Rechecks the streak each time the app resumes.
            EventSubscriptions.Add<OnApplicationUnpausedEventHandler>();

            _dataHolder = new DailyBonusDataHolder();

            // One-time copy of the old day counter; the saved flag makes later launches skip it.
            if (!_dataHolder.Data.IsTransferredFromUserDataHolder)
            {
                _dataHolder.Data.CurrentDailyBonusDay = UserDataHolder.GetEverdayGiftData();
                _dataHolder.Data.IsTransferredFromUserDataHolder = true;
                _dataHolder.WriteData();
            }

            UpdateSavedData();
        }

        #endregion

        #region IDailyBonusController implementation

        public void UpdateSavedData()
        {
            if (!IsDailyBonusAvailable())
            {
                // Not claimable and not claimed today means at least one day was missed. For
                // example, a claim on the 3rd followed by opening the game on the 5th restarts the
                // streak.
                if (DateTime.Now.Date != _dataHolder.Data.LastDailyBonusRewardDate.Date)
                {
                    _dataHolder.Data.CurrentDailyBonusDay = 0;
                    // Yesterday's date makes day 0 claimable at once.
                    _dataHolder.Data.LastDailyBonusRewardDate = DateTime.Now.AddDays(-1);
                    _dataHolder.WriteData();
                }
            }
        }

        public bool IsDailyBonusAvailable()
        {
            // Compares dates only, so a late-evening claim leaves the bonus claimable all of the
            // next day.
            return DateTime.Now.Date == _dataHolder.Data.LastDailyBonusRewardDate.AddDays(1).Date;
        }

        public DailyBonusRewardData GetRewardForCurrentDay()
        {
            return REWARDS[_dataHolder.Data.CurrentDailyBonusDay];
        }

        public DailyBonusRewardData GetRewardForDay(int day)
        {
            // day must be 0 to 6, else IndexOutOfRangeException.
            return REWARDS[day];
        }

        public int GetCurrentDay()
        {
            return _dataHolder.Data.CurrentDailyBonusDay;
        }

        public void IncreaseAndWriteDayAndDate()
        {
            _dataHolder.Data.CurrentDailyBonusDay++;

            // Day 6 becomes 7 and resets to 0.
            if (_dataHolder.Data.CurrentDailyBonusDay >= MAX_DAY)
            {
                _dataHolder.Data.CurrentDailyBonusDay = 0;
            }
            // Today's date keeps the bonus unclaimable until tomorrow, and UpdateSavedData then
            // leaves the state unchanged.
            _dataHolder.Data.LastDailyBonusRewardDate = DateTime.Now;
            _dataHolder.WriteData();
        }

        public bool IsExtraMovesAvailable()
        {
            return _dataHolder.Data.IsAdditionalMovesAvailable;
        }

        public void ResetExtraMoves()
        {
            _dataHolder.Data.IsAdditionalMovesAvailable = false;
            _dataHolder.WriteData();
        }

        /// <summary>
        /// Reward types not in the switch are ignored.
        /// </summary>
        public void ConsumeReward(DailyBonusRewardData data)
        {
            switch(data.Type)
            {
                case RewardType.SingleBonus:
                    _bonusesController.IncreaseBonusCount(BonusType.Single, data.Count);
                    break;
                case RewardType.LineBonus:
                    _bonusesController.IncreaseBonusCount(BonusType.Line, data.Count);
                    break;
                case RewardType.MixerBonus:
                    _bonusesController.IncreaseBonusCount(BonusType.Mixer, data.Count);
                    break;
                case RewardType.Coins:
                    _coinsController.IncreaseCoinsCount(data.Count);
                    break;
                case RewardType.Moves:
                    // Only a flag is saved; Count is unused here, and the flag stays set until
                    // ResetExtraMoves clears it.
                    _dataHolder.Data.IsAdditionalMovesAvailable = true;
                    _dataHolder.WriteData();
                    break;
                case RewardType.ScratchLotteryTicket:
                    // Saves the extra ticket, then publishes ScratchLotteryDataUpdated for
                    // listeners.
                    _scratchLotteryController.GetData().Tickets++;
                    _scratchLotteryController.WriteData();
                    EventPublisher.Publish(new ScratchLotteryDataUpdated());
                    break;
            }
        }

        #endregion
    }
}
