/*
 * Runs the scratch lottery window through three states. In Waiting, the player pays with a ticket
 * or 500 coins to start a round; this marks the saved data as in process and switches to Choosing.
 * In Choosing, each tap on a closed cell draws a type, without replacement, from a pool holding
 * three of each type. The cell is revealed and saved, so reopening the window mid-round restores
 * the same cells. After the third cell the saved round is cleared, an update event is published,
 * and RewardAnimation grants the prize, highlights the matched table row and returns to Waiting.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Analytics_Legacy.Main;
using Bonuses;
using Currency;
using DG.Tweening;
using Languages;
using Models.Roots.Players.Other;
using Models.Roots.Players.Payments;
using Models.Roots.Players.Resources;
using Payment;
using Rewards_Legacy;
using Scenes.Match3.Bonuses;
using Scenes.Match3.Sounds.Controllers;
using Sounds;
using UnityEngine;
using Zenject;

namespace Windows_Legacy.ScratchLottery
{
    public class ScratchLotteryWindow : BaseWindow
    {
        [Inject]
        private readonly IRewardsController _rewardsController;
        [Inject]
        private readonly ICoinsController _coinsController;
        [Inject]
        private readonly IBonusesHolder _bonusesHolder;
        [Inject]
        private readonly ScratchLotteryController _scratchLotteryController;
        [Inject]
        private readonly ResourcesModel _resources;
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
        private List<Slot> _slots = new List<Slot>();
        [SerializeField]
        private CombinationsGroup _combinationsGroup;

        /// <summary>
        /// Cells opened in the current round, at most three; its count decides when the round ends.
        /// </summary>
        private List<Slot> _openedSlots = new List<Slot>();
        /// <summary>
        /// Draw pool for the round. ResetListOfPossibleTypes refills it on entering Choosing, and
        /// each reveal removes one entry.
        /// </summary>
        private List<SlotType> _possibleTypes = new List<SlotType>();

        private ScratchLotteryWindowState _state;
        
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            _mainAnalyticsController.SendScratchLotteryScreenViewEvent();
            
            _slots.ForEach(slot => slot.OnClickAction = SlotOnClick);
            if (!_scratchLotteryController.GetData().IsInProcess)
            {
                SetState(ScratchLotteryWindowState.Waiting);
            }
            else
            {
                // SetState must run before restoring. Entering Choosing closes every cell and
                // refills the pool, which would otherwise undo the restored cells and put their
                // types back in the pool.
                SetState(ScratchLotteryWindowState.Choosing);
                Slot slot = null;
                foreach (var openedSlot in _scratchLotteryController.GetData().OpenedSlots)
                {
                    slot = _slots[openedSlot.Index];
                    slot.SetSlotType((SlotType)openedSlot.SlotType);
                    slot.Open(true);
                    _openedSlots.Add(slot);
                    // Taking the restored types out of the pool means the remaining draws still
                    // give at most three of one type.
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
            if (_state == ScratchLotteryWindowState.Waiting)
            {
                _buttonAnimator.StartAnimation();
            }
        }

        /// <summary>
        /// The window can be closed only while Waiting, so a round cannot be left mid-choice or
        /// during the reward sequence.
        /// </summary>
        protected override void CloseButtonClick()
        {
            if (_state != ScratchLotteryWindowState.Waiting)
            {
                return;
            }
            
            WindowsManager.CloseWindow(WindowType, true, true);
        }

        /// <summary>
        /// Each accepted tap is saved at once, so the saved OpenedSlots matches the cells shown.
        /// </summary>
        private void SlotOnClick(Slot slot)
        {
            if (slot.IsOpened || _state != ScratchLotteryWindowState.Choosing || _openedSlots.Count == 3)
            {
                return;
            }
            
            // Unity's integer Random.Range excludes the upper bound, so idx covers every pool
            // entry; with nine entries the first draw picks 0 to 8.
            var idx = Random.Range(0, _possibleTypes.Count);
            var slotType = _possibleTypes[idx];
            _possibleTypes.RemoveAt(idx);
            slot.SetSlotType(slotType);
            slot.Open(true);
            _openedSlots.Add(slot);
            _scratchLotteryController.GetData().OpenedSlots.Add(new ScratchLotterySlot((Windows.ScratchLottery.Slots.SlotType)slot.SlotType, _slots.IndexOf(slot)));
            _scratchLotteryController.WriteData();
            SoundsPlayer.Play(SoundId.ScratchLotterySandWindUp);
            
            // The saved round is cleared and written before the reward sequence starts, so
            // reopening the window afterwards starts in Waiting.
            if (_openedSlots.Count == 3)
            {
                _scratchLotteryController.GetData().OpenedSlots.Clear();
                _scratchLotteryController.GetData().IsInProcess = false;
                _scratchLotteryController.WriteData();
                
                // Notifies listeners such as UpdateScratchLotteryButton that the lottery data
                // changed.
                EventPublisher.Publish(new Windows_Legacy.ScratchLottery.Events.ScratchLotteryDataUpdated());
                
                SetState(ScratchLotteryWindowState.RewardAnimation);
            }
        }

        /// <summary>
        /// Coins and bonuses are granted right away, before any animation; the rest is
        /// presentation. Timing: a 0.6 s pause, then the table focus, then 1 s more only if it
        /// scrolled. After that come the win sound and the queued rewards, and 2 s later the window
        /// returns to Waiting.
        /// </summary>
        private IEnumerator ShowRewardAfterDelay()
        {
            // Sorting does not change the counts that the reward and row lookups use.
            var openedTypes = _openedSlots.Select(slot => slot.SlotType)
                .OrderBy(type => type)
                .ToList();
            var rewards = GetRewardsForOpenedTypes(openedTypes);
            foreach (var reward in rewards)
            {
                switch (reward.Key)
                {
                    case RewardType.Coins:
                        _coinsController.IncreaseCoinsCount(reward.Value);
                        break;
                    case RewardType.SingleBonus:
                        _bonusesHolder.IncreaseBonusCount(BonusId.Single, reward.Value);
                        break;
                    case RewardType.LineBonus:
                        _bonusesHolder.IncreaseBonusCount(BonusId.Line, reward.Value);
                        break;
                    case RewardType.MixerBonus:
                        _bonusesHolder.IncreaseBonusCount(BonusId.Mixer, reward.Value);
                        break;
                }
            }
            
            // Runs alongside this coroutine and sends one analytics event per reward, spaced 1 s
            // apart.
            StartCoroutine(SendAnalyticsForRewards(rewards, openedTypes));
            
            yield return new WaitForSeconds(0.6f);
            var needToFocus = _combinationsGroup.FocusCombination(openedTypes);
            if (needToFocus)
            {
                yield return new WaitForSeconds(1f);
            }

            SoundsPlayer.Play(SoundId.ScratchLotteryWin);
            // rewards always holds coins, so it has one entry when no type repeats and two
            // otherwise.
            _helpMessage.SetText(rewards.Count == 1 ? LocalizationStringId.ScratchLotteryWonItem : LocalizationStringId.ScratchLotteryWonItems);
            foreach (var reward in rewards)
            {
                _rewardsController.AddRewardToQueue(reward.Key, reward.Value);
            }

            yield return new WaitForSeconds(2f);
            SetState(ScratchLotteryWindowState.Waiting);
            // Cleared after the state change; SlotOnClick does nothing outside Choosing, so the
            // old list is never read in between.
            _openedSlots.Clear();
        }

        private IEnumerator SendAnalyticsForRewards(Dictionary<RewardType, int> rewards, List<SlotType> openedTypes)
        {
            foreach (var reward in rewards)
            {
                _mainAnalyticsController.SendScratchLotteryAppRewardEvent(reward.Key, reward.Value, _combinationsGroup.GetIndex(openedTypes));
                yield return new WaitForSeconds(1f);
            }
        }

        /// <summary>
        /// Always 25 coins; a triple adds 10 of the matching bonus and a pair adds 1. Example:
        /// Thunder, Thunder, Typhoon counts Thunder twice, giving Coins 25 and LineBonus 1, the
        /// same as table entry 2 in CombinationsGroup. The types must be Pickaxe, Thunder or
        /// Typhoon, the only keys counted.
        /// </summary>
        private Dictionary<RewardType, int> GetRewardsForOpenedTypes(List<SlotType> openedTypes)
        {
            var result = new Dictionary<RewardType, int>();
            result.Add(RewardType.Coins, 25);
            Dictionary<SlotType, int> countOfTypes = new Dictionary<SlotType, int>
            {
                { SlotType.Pickaxe, 0 },
                { SlotType.Thunder, 0 },
                { SlotType.Typhoon, 0 }
            };
            openedTypes.ForEach(type => countOfTypes[type]++);
            if (countOfTypes.ContainsValue(3))
            {
                result.Add(GetRewardTypeFromSlotType(countOfTypes.FirstOrDefault(c => c.Value == 3).Key), 10);
            }
            else if (countOfTypes.ContainsValue(2))
            {
                result.Add(GetRewardTypeFromSlotType(countOfTypes.FirstOrDefault(c => c.Value == 2).Key), 1);
            }

            return result;
        }

        /// <summary>
        /// Pickaxe maps to the single bonus, Thunder to line and Typhoon to mixer; any other type
        /// falls back to the single bonus.
        /// </summary>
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
                default:
                    return RewardType.SingleBonus;
            }
        }

        /// <summary>
        /// Acts only in Waiting. A free ticket is used first, then 500 coins. With neither, the
        /// bank window opens with a 500 coin transaction and the method returns without starting a
        /// round.
        /// </summary>
        private void SlotsButtonOnClick()
        {
            switch (_state)
            {
                case ScratchLotteryWindowState.Waiting:
                    if (_resources.ScratchLotteryTickets.TicketsCount > 0)
                    {
                        _resources.ScratchLotteryTickets.TicketsCount -= 1;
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
                            WindowsManager.OpenWindow(WindowType.Bank,
                                new Windows_Legacy.Bank.BankWindowParams(new TransactionContext_Legacy(
                                    TransactionContextType_Legacy.Default, TransactionReason.ScratchLottery, 500), null));
                            return;
                        }
                    }

                    // Marked in process before switching, so Initialize resumes an interrupted
                    // round.
                    _scratchLotteryController.GetData().IsInProcess = true;
                    _scratchLotteryController.WriteData();
                    
                    SetState(ScratchLotteryWindowState.Choosing);
                    break;
            }
        }

        /// <summary>
        /// Stores the state and sets up the view for it; RewardAnimation only starts the reward
        /// coroutine, which later sets Waiting again.
        /// </summary>
        private void SetState(ScratchLotteryWindowState state)
        {
            _state = state;
            switch (_state)
            {
                case ScratchLotteryWindowState.Waiting:
                    _buttonAnimator.Show(true);
                    _helpMessage.SetText(LocalizationStringId.ScratchLotteryWindowPressTheButton);
                    // The button shows either the free ticket label or the pay group, never both.
                    var isFree = _resources.ScratchLotteryTickets.TicketsCount > 0;
                    _buttonTextFree.gameObject.SetActive(isFree);
                    _buttonGroupPay.SetActive(!isFree);
                    if (isFree)
                    {
                        // For Afrikaans the word comes before the count, otherwise after it; with
                        // 2 tickets the default label is x2 followed by the free text.
                        _buttonTextFree.SetText(Localization.CurrentLanguage == SystemLanguage.Afrikaans
                            ? Localization.GetText(LocalizationStringId.ScratchLotteryWindowFree) +
                              " x" + _resources.ScratchLotteryTickets.TicketsCount
                            : "x" + _resources.ScratchLotteryTickets.TicketsCount + " " +
                              Localization.GetText(LocalizationStringId.ScratchLotteryWindowFree));
                    }
                    
                    break;
                case ScratchLotteryWindowState.Choosing:
                    // Open(false) does nothing on closed cells, so only cells left open from the
                    // previous round play the cover animation.
                    _slots.ForEach(slot => slot.Open(false));
                    _buttonAnimator.Show(false);
                    _helpMessage.SetText(LocalizationStringId.ScratchLotteryWindowChooseThreeCells);
                    ResetListOfPossibleTypes();
                    break;
                case ScratchLotteryWindowState.RewardAnimation:
                    StartCoroutine(ShowRewardAfterDelay());
                    break;
            }
        }

        private void ResetListOfPossibleTypes()
        {
            // Three of each type, nine in all, so three draws can give three different types, a
            // pair or a triple.
            _possibleTypes = new List<SlotType>
            {
                SlotType.Pickaxe,
                SlotType.Pickaxe,
                SlotType.Pickaxe,
                SlotType.Thunder,
                SlotType.Thunder,
                SlotType.Thunder,
                SlotType.Typhoon,
                SlotType.Typhoon,
                SlotType.Typhoon,
            };
        }
    }
}
