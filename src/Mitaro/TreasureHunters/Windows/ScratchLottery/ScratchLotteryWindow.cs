/*
 * Runs a scratch lottery round. The player spends a free ticket or 500 coins, then opens three
 * slots; each slot reveals a symbol drawn without replacement from a pool of three of each type. A
 * round pays coins, plus a bonus for a pair or a triple. The state moves from Waiting to Choosing
 * to RewardAnimation and back to Waiting. Progress is written to ScratchLotteryData after each
 * step, so reopening the window mid-round restores the opened slots. After the third pick the
 * saved round is cleared, rewards are granted, and CombinationsGroup highlights the matched row.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Bonuses;
using Mitaro.TreasureHunters.Coins;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Payment;
using Mitaro.TreasureHunters.Rewards;
using Mitaro.TreasureHunters.Sound;
using Mitaro.TreasureHunters.Windows.Bank;
using Mitaro.TreasureHunters.Windows.ScratchLottery.Events;
using UnityEngine;
using Zenject;
using RewardType = Mitaro.TreasureHunters.Rewards.RewardType;

namespace Mitaro.TreasureHunters.Windows.ScratchLottery
{
    public class ScratchLotteryWindow : BaseWindow
    {
        [Inject]
        private readonly IRewardsController _rewardsController;

        [Inject]
        private readonly ICoinsController _coinsController;

        [Inject]
        private readonly IBonusesController _bonusesController;

        [Inject]
        private readonly ScratchLotteryController _scratchLotteryController;

        [Inject]
        private readonly IMainAnalyticsController _mainAnalyticsController;

        [SerializeField]
        private ButtonAnimator _buttonAnimator;

        [SerializeField]
        private TextMeshController _buttonTextFree;

        [SerializeField]
        private GameObject _buttonGroupPay;

        [SerializeField]
        private TextMeshController _helpMessage;

        [SerializeField]
        private CombinationsGroup _combinationsGroup;

        /// <summary>
        /// Waiting until a round is paid for, Choosing while slots are being opened,
        /// RewardAnimation while rewards are shown; only SetState changes it.
        /// </summary>
        private ScratchLotteryWindowState _state;

        [SerializeField]
        private List<Slot> _slots = new List<Slot>();

        /// <summary>
        /// Slots opened in the current round, in click order; cleared at the end of
        /// ShowRewardAfterDelay.
        /// </summary>
        private List<Slot>     _openedSlots   = new List<Slot>();
        /// <summary>
        /// Symbols still left to draw. ResetListOfPossibleTypes refills it to nine on entering
        /// Choosing, and each opened slot removes one entry.
        /// </summary>
        private List<SlotType> _possibleTypes = new List<SlotType>();

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            _mainAnalyticsController.SendScratchLotteryScreenViewEvent();

            _slots.ForEach(slot => slot.OnClickAction = SlotOnClick);
            // A round saved as in process resumes where it stopped, even if the window was closed
            // in between.
            if (!_scratchLotteryController.GetData().IsInProcess)
            {
                SetState(ScratchLotteryWindowState.Waiting);
            }
            else
            {
                // SetState(Choosing) first covers all slots and refills the pool, so the loop
                // below reopens only the saved slots and removes their symbols from the pool.
                // Example: with Thunder and Pickaxe saved, the pool keeps 2 Pickaxe, 2 Thunder and
                // 3 Typhoon.
                SetState(ScratchLotteryWindowState.Choosing);
                Slot slot = null;
                foreach (var slotData in _scratchLotteryController.GetData().OpenedSlots)
                {
                    slot = _slots[slotData.Index];
                    slot.SetSlotType(slotData.SlotType);
                    slot.Open(true);
                    _openedSlots.Add(slot);
                    _possibleTypes.Remove(slot.SlotType);
                }
            }
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        public override void OnFocus()
        {
            base.OnFocus();
            // The button animation runs only while the player can start a round.
            if (_state == ScratchLotteryWindowState.Waiting)
            {
                _buttonAnimator.StartAnimation();
            }
        }

        protected override void CloseButtonClick()
        {
            // The window cannot be closed while slots are being chosen or rewards are being shown.
            if (_state != ScratchLotteryWindowState.Waiting)
            {
                return;
            }

            _windowsController.CloseWindow(this.WindowType, true, true);
        }

        private void SlotOnClick(Slot slot)
        {
            // The count check also ignores extra clicks after the third pick, until the state
            // changes.
            if (slot.IsOpened || _state != ScratchLotteryWindowState.Choosing || _openedSlots.Count == 3)
            {
                return;
            }

            // Random.Range with int arguments excludes the upper bound, so the index is always
            // valid. The pool is never empty here, because at most two of its nine entries are
            // gone before a click gets through.
            int randomIndex = UnityEngine.Random.Range(0, _possibleTypes.Count);
            SlotType type   = _possibleTypes[randomIndex];
            _possibleTypes.RemoveAt(randomIndex);

            slot.SetSlotType(type);
            slot.Open(true);
            _openedSlots.Add(slot);

            // Saves the symbol and slot position after every pick, so an interrupted round can be
            // restored exactly.
            _scratchLotteryController.GetData().OpenedSlots.Add(new ScratchLotterySlotData(slot.SlotType, _slots.IndexOf(slot)));
            _scratchLotteryController.WriteData();

            SoundController.Play(SoundType.ScratchLotterySandWindUp);

            // The saved round is cleared and written before the reward coroutine runs. The
            // published event lets listeners such as UpdateScratchLotteryButton refresh.
            if (_openedSlots.Count == 3)
            {
                _scratchLotteryController.GetData().OpenedSlots.Clear();
                _scratchLotteryController.GetData().IsInProcess = false;
                _scratchLotteryController.WriteData();
                EventPublisher.Publish(new ScratchLotteryDataUpdated());
                SetState(ScratchLotteryWindowState.RewardAnimation);
            }
        }

        private IEnumerator ShowRewardAfterDelay()
        {
            // Sorting does not change the outcome, since both GetRewardsForOpenedTypes and
            // GetIndex count types regardless of order.
            List<SlotType> openedTypes = _openedSlots.Select(slot => slot.SlotType).OrderBy(type => type).ToList();
            Dictionary<RewardType, int> rewards = GetRewardsForOpenedTypes(openedTypes);
            // Rewards go to the controllers at once; the AddRewardToQueue calls come later, after
            // the row is focused.
            foreach (var reward in rewards)
            {
                switch (reward.Key)
                {
                    case RewardType.Coins:
                        _coinsController.IncreaseCoinsCount(reward.Value);
                        break;
                    case RewardType.SingleBonus:
                        _bonusesController.IncreaseBonusCount(BonusType.Single, reward.Value);
                        break;
                    case RewardType.LineBonus:
                        _bonusesController.IncreaseBonusCount(BonusType.Line, reward.Value);
                        break;
                    case RewardType.MixerBonus:
                        _bonusesController.IncreaseBonusCount(BonusType.Mixer, reward.Value);
                        break;
                }
            }
            
            // Runs as its own coroutine, so its one-second spacing does not delay the reward
            // sequence.
            StartCoroutine(SendAnalyticsForRewards(rewards, openedTypes));

            yield return new WaitForSeconds(0.6f);
            // FocusCombination returns true when it started a one-second tween; the extra wait
            // lets that tween finish before the win sound.
            bool needToFocus = _combinationsGroup.FocusCombination(openedTypes);
            if (needToFocus)
            {
                yield return new WaitForSeconds(1f);
            }

            SoundController.Play(SoundType.ScratchLotteryWin);
            // A single reward means only coins, that is one symbol of each type; otherwise a bonus
            // was added.
            _helpMessage.SetText(rewards.Count == 1 ? LangElement.ScratchLotteryWindowYouGot1For3InLine : LangElement.ScratchLotteryWindowYouGot1For3InStr);
            foreach (var reward in rewards)
            {
                _rewardsController.AddRewardToQueue(reward.Key, reward.Value);
            }

            yield return new WaitForSeconds(2f);
            // The window returns to Waiting about 2.6 s after this coroutine starts, or 3.6 s when
            // the list scrolled.
            SetState(ScratchLotteryWindowState.Waiting);

            _openedSlots.Clear();
        }

        private IEnumerator SendAnalyticsForRewards(Dictionary<RewardType, int> rewards, List<SlotType> openedTypes)
        {
            foreach (var reward in rewards)
            {
                // Sends one event per reward type, one second apart; every event carries the same
                // combination row index.
                _mainAnalyticsController.SendScratchLotteryAppRewardEvent(reward.Key, reward.Value, _combinationsGroup.GetIndex(openedTypes));
                yield return new WaitForSeconds(1);
            }
        }

        /// <summary>
        /// Example: Thunder, Thunder, Pickaxe gives 25 coins and 1 line bonus; three Typhoons give
        /// 25 coins and 10 mixer bonuses; one of each gives only 25 coins.
        /// </summary>
        private Dictionary<RewardType, int> GetRewardsForOpenedTypes(List<SlotType> openedTypes)
        {
            Dictionary<RewardType, int> rewards = new Dictionary<RewardType, int>();
            rewards.Add(RewardType.Coins, 25);
            // Same counting as CombinationsGroup.GetIndex. Only these three types are keys, so
            // another type in openedTypes throws KeyNotFoundException.
            Dictionary<SlotType, int> countOfTypes = new Dictionary<SlotType, int> {{SlotType.Pickaxe, 0}, {SlotType.Thunder, 0}, {SlotType.Typhoon, 0}};
            openedTypes.ForEach((type) => countOfTypes[type]++);
            if (countOfTypes.ContainsValue(3))
            {
                rewards.Add(GetRewardTypeFromSlotType(countOfTypes.FirstOrDefault(c => c.Value == 3).Key), 10);
            }
            else if (countOfTypes.ContainsValue(2))
            {
                rewards.Add(GetRewardTypeFromSlotType(countOfTypes.FirstOrDefault(c => c.Value == 2).Key), 1);
            }

            return rewards;
        }

        private RewardType GetRewardTypeFromSlotType(SlotType slotType)
        {
            switch (slotType)
            {
                case SlotType.Pickaxe:
                    return RewardType.SingleBonus;
                case SlotType.Thunder:
                    return RewardType.LineBonus;
                case SlotType.Typhoon:
                    return RewardType.MixerBonus;
            }

            // Any value other than the three symbol types falls back to the single bonus.
            return RewardType.SingleBonus;
        }

        private void SlotsButtonOnClick()
        {
            // Only the Waiting state reacts; clicks in other states do nothing.
            switch (_state)
            {
                case ScratchLotteryWindowState.Waiting:
                    // A free ticket is used before any coins are charged.
                    if (_scratchLotteryController.GetData().Tickets > 0)
                    {
                        _scratchLotteryController.GetData().Tickets--;
                        _scratchLotteryController.WriteData();
                    }
                    else
                    {
                        if (_coinsController.GetCoinsCount() >= 500)
                        {
                            _coinsController.DecreaseCoinsCount(500);
                            _mainAnalyticsController.SendScratchLotteryPurchaseEvent();
                        }
                        else
                        {
                            // Without enough coins, the Bank window opens with a 500-coin
                            // transaction context and the state stays Waiting.
                            _windowsController.OpenWindow(WindowType.Bank, new BankWindowParams(new TransactionContext(TransactionReason.ScratchLottery, 500), null));
                            return;
                        }
                    }

                    // The round is marked in process and saved before the slots are shown, so a
                    // reopened window resumes in Choosing even if no slot was opened yet.
                    _scratchLotteryController.GetData().IsInProcess = true;
                    _scratchLotteryController.WriteData();
                    SetState(ScratchLotteryWindowState.Choosing);
                    break;
            }
        }

        private void SetState(ScratchLotteryWindowState state)
        {
            _state = state;
            switch (_state)
            {
                case ScratchLotteryWindowState.Waiting:
                    _buttonAnimator.Show(true);
                    _helpMessage.SetText(LangElement.ScratchLotteryWindowPressTheButton);
                    bool freeButtonVisibility = _scratchLotteryController.GetData().Tickets > 0;
                    _buttonTextFree.gameObject.SetActive(freeButtonVisibility);
                    _buttonGroupPay.SetActive(!freeButtonVisibility);
                    if (freeButtonVisibility)
                    {
                        // Russian puts the label before the count and other languages put it
                        // after; with two tickets this gives "<label> x2" or "x2 <label>".
                        _buttonTextFree.SetText(LanguageController.CurrentLanguage == LangType.RU
                                ? LanguageController.GetText(LangElement.ScratchLotteryWindowFree) + " x" + _scratchLotteryController.GetData().Tickets
                                : "x" + _scratchLotteryController.GetData().Tickets + " " + LanguageController.GetText(LangElement.ScratchLotteryWindowFree));
                    }

                    break;
                case ScratchLotteryWindowState.Choosing:
                    // Covers any slots left open from the previous round.
                    _slots.ForEach(slot => slot.Open(false));
                    _buttonAnimator.Show(false);
                    _helpMessage.SetText(LangElement.ScratchLotteryWindowChooseThreeCells);
                    ResetListOfPossibleTypes();
                    break;
                case ScratchLotteryWindowState.RewardAnimation:
                    StartCoroutine(ShowRewardAfterDelay());
                    break;
            }
        }

        private void ResetListOfPossibleTypes()
        {
            // Three of each symbol, drawn without replacement, cap a round at a triple. Example:
            // three Pickaxes come up with probability 3/9 × 2/8 × 1/7 = 1/84.
            _possibleTypes = new List<SlotType> {SlotType.Pickaxe, SlotType.Pickaxe, SlotType.Pickaxe, SlotType.Thunder, SlotType.Thunder, SlotType.Thunder, SlotType.Typhoon, SlotType.Typhoon, SlotType.Typhoon};
        }
    }
}
