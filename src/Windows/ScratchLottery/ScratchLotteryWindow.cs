/*
 * Runs a scratch-card round in which the player opens three of the window's slots and wins coins
 * plus a bonus that depends on how many opened symbols match. The window moves through three
 * states: Waiting (pay with a ticket or coins), Choosing (open slots) and RewardAnimation (grant
 * and show rewards). SetState drives all of the UI for each state. Round progress lives in the
 * data returned by _scratchLotteryController.GetData(), and it is written after every change, so a
 * round left unfinished resumes in Initialize. Symbols are drawn from a nine-entry pool without
 * replacement, which caps any symbol at three per round.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Analytics.Main;
using Bonuses;
using Coins;
using Language;
using Main;
using Payment;
using Rewards;
using Sound;
using UnityEngine;
using Windows.Bank;
using Zenject;
using Currency;

namespace Windows.ScratchLottery {
  public class ScratchLotteryWindow : BaseWindow {
    [Inject] private readonly IRewardsController          _rewardsController;
    [Inject] private readonly ICoinsController            _coinsController;
    [Inject] private readonly IBonusesController          _bonusesController;
    [Inject] private readonly ScratchLotteryController    _scratchLotteryController;
    [Inject] private readonly IMainAnalyticsController    _mainAnalyticsController;

    [SerializeField] private ButtonAnimator  _buttonAnimator;
    [SerializeField] private TextMeshController    _buttonTextFree;
    [SerializeField] private GameObject      _buttonGroupPay;
    [SerializeField] private TextMeshController    _helpMessage;
    [SerializeField] private List<Slot>      _slots = new List<Slot>();
    [SerializeField] private CombinationsGroup _combinationsGroup;


    /// <summary>
    /// Current phase. It gates slot clicks, the close button and the pay button.
    /// </summary>
    private ScratchLotteryWindowState _state;
    /// <summary>
    /// Slots opened in the current round, in click order. They stay filled until the reward
    /// coroutine ends, which blocks a fourth pick.
    /// </summary>
    private List<Slot>                _openedSlots = new List<Slot>();
    /// <summary>
    /// Symbols still available to draw this round. ResetListOfPossibleTypes refills it when
    /// Choosing starts, and each pick removes one entry.
    /// </summary>
    private List<SlotType>            _possibleTypes = new List<SlotType>();

    public override void Initialize(BaseWindowParams @params) {
      base.Initialize(@params);

      _mainAnalyticsController.SendScratchLotteryScreenViewEvent();
      // Wires every slot to the same handler. The slot passes itself in, so one method serves all
      // of them.
      _slots.ForEach(slot => slot.OnClickAction = SlotOnClick);

      // A round that was paid for but not finished is restored. SetState(Choosing) first closes
      // all slots and refills the pool. The loop then reopens each saved slot with its saved
      // symbol and takes that symbol out of the pool, so later picks draw only from what is left.
      if (_scratchLotteryController.GetData().IsInProcess) {
        SetState(ScratchLotteryWindowState.Choosing);

        Slot slot = null;
        foreach (var slotData in _scratchLotteryController.GetData().OpenedSlots) {
          slot = _slots[slotData.Index];
          slot.SetSlotType(slotData.SlotType);
          slot.Open(true);

          _openedSlots.Add(slot);
          // Remove deletes one matching entry. Two saved Pickaxes remove two of the three Pickaxes
          // in the pool.
          _possibleTypes.Remove(slot.SlotType);
        }
      } else {
        SetState(ScratchLotteryWindowState.Waiting);
      }
    }

    public override void OnClose() {
      base.OnClose();
    }

    public override void OnFocus() {
      base.OnFocus();

      // The pay button is animated only while a new round can be bought.
      if (_state == ScratchLotteryWindowState.Waiting) {
        _buttonAnimator.StartAnimation();
      }
    }

    protected override void CloseButtonClick() {
      // Closing is refused while a round or its reward animation is running, so a paid round can't
      // be abandoned halfway.
      if (_state != ScratchLotteryWindowState.Waiting)
        return;

      _windowsController.CloseWindow(WindowType, true, true);
    }

    private void SlotOnClick(Slot slot) {
      // Ignores clicks on already opened slots, clicks outside Choosing, and clicks once three
      // slots are open.
      if (slot.IsOpened || _state != ScratchLotteryWindowState.Choosing || _openedSlots.Count == 3)
        return;

      // Random.Range with int arguments excludes the upper bound. With 9 entries left the index
      // falls in 0..8, and it shrinks by one after each pick.
      int randomIndex = Random.Range(0, _possibleTypes.Count);
      SlotType type = _possibleTypes[randomIndex];
      _possibleTypes.RemoveAt(randomIndex);

      slot.SetSlotType(type);
      slot.Open(true);

      _openedSlots.Add(slot);
      // Each pick is saved with the slot's position, so Initialize can restore a partly opened
      // card.
      _scratchLotteryController.GetData().OpenedSlots.Add(new ScratchLotterySlotData(slot.SlotType, _slots.IndexOf(slot)));
      _scratchLotteryController.WriteData();
      SoundPlayer.Play(SoundType.ScratchLotterySandWindUp);

      // The third pick ends the round. The saved progress is cleared and IsInProcess is turned off
      // before the rewards are shown, so reopening the window does not resume a finished round.
      if (_openedSlots.Count == 3) {
        _scratchLotteryController.GetData().OpenedSlots.Clear();
        _scratchLotteryController.GetData().IsInProcess = false;
        _scratchLotteryController.WriteData();

        EventPublisher.Publish(new Windows.ScratchLottery.Events.ScratchLotteryDataUpdated());
        SetState(ScratchLotteryWindowState.RewardAnimation);
      }
    }

    /// <summary>
    /// Grants the round's rewards straight away, then paces the feedback. It waits 0.6 s, waits a
    /// further 1 s if a matching combination was highlighted, then plays the win sound, sets the
    /// message and queues the rewards with _rewardsController. After a final 2 s hold it returns to
    /// Waiting.
    /// </summary>
    private IEnumerator ShowRewardAfterDelay() {
      // Сортируем открытые ячейки по типу для подсчета комбинаций
      var openedTypes = _openedSlots.Select(slot => slot.SlotType).OrderBy(type => type).ToList();
      // Always contains Coins, plus at most one bonus entry, as built by GetRewardsForOpenedTypes.
      var rewards = GetRewardsForOpenedTypes(openedTypes);
      foreach (var reward in rewards) {
        switch (reward.Key) {
          case RewardType.Coins:
            _coinsController.IncreaseCoinsCount(reward.Value);
            break;
          case RewardType.SingleBonus:
            _bonusesController.IncreaseBonusCount(BonusType.Single, reward.Value);
            break;
          case RewardType.LineBonus:
            _bonusesController.IncreaseBonusCount(BonusType.Line,   reward.Value);
            break;
          case RewardType.MixerBonus:
            _bonusesController.IncreaseBonusCount(BonusType.Mixer,  reward.Value);
            break;
          default:
            break;
        }
      }
      // Runs in parallel with the rest of this coroutine and does not delay the reward display.
      StartCoroutine(SendAnalyticsForRewards(rewards, openedTypes));

      yield return new WaitForSeconds(0.6f);

      bool needToFocus = _combinationsGroup.FocusCombination(openedTypes);

      if (needToFocus)
        yield return new WaitForSeconds(1f);  

      SoundPlayer.Play(SoundType.ScratchLotteryWin);

      // Count 1 means only the base coins were won, so the singular message is used.
      _helpMessage.SetText(rewards.Count == 1 ? LangElement.ScratchLotteryWindowIGotAnAward : LangElement.ScratchLotteryWindowIGotTheAwards);
      foreach (var reward in rewards) {
        _rewardsController.AddRewardToQueue(reward.Key, reward.Value);
      }

      yield return new WaitForSeconds(2f);
        
      SetState(ScratchLotteryWindowState.Waiting);
      // Cleared only here. The opened slots keep showing their symbols until the next round's
      // Choosing state covers them.
      _openedSlots.Clear();
    }

    /// <summary>
    /// Sends one analytics event per reward, one second apart. Each event carries the index of the
    /// opened combination.
    /// </summary>
    private IEnumerator SendAnalyticsForRewards(Dictionary<RewardType, int> rewards, List<SlotType> openedTypes) {
      foreach (var reward in rewards) {
        _mainAnalyticsController.SendScratchLotteryAppRewardEvent(reward.Key, reward.Value, _combinationsGroup.GetIndex(openedTypes));
        yield return new WaitForSeconds(1f);
      }
    }

    /// <summary>
    /// Every round pays 25 coins. Three equal symbols add 10 of that symbol's bonus, and two equal
    /// symbols add 1. For example, Thunder, Thunder, Typhoon gives Coins 25 and LineBonus 1.
    /// Pickaxe, Thunder, Typhoon gives only Coins 25.
    /// </summary>
    private Dictionary<RewardType, int> GetRewardsForOpenedTypes(List<SlotType> openedTypes) {
      var rewards = new Dictionary<RewardType, int> { {RewardType.Coins, 25} };
      var countOfTypes = new Dictionary<SlotType, int> {
        [SlotType.Pickaxe] = 0,
        [SlotType.Thunder] = 0,
        [SlotType.Typhoon] = 0
      };

      // Opened types come only from the pool, which holds just these three symbols, so every
      // increment hits an existing key.
      openedTypes.ForEach(type => countOfTypes[type]++);

      // Checking for 3 before 2 means a triple pays 10 and not 1. Only one branch can add a key,
      // so the dictionary never gets a duplicate key.
      if (countOfTypes.ContainsValue(3)) {
        rewards.Add(GetRewardTypeFromSlotType(countOfTypes.FirstOrDefault(c => c.Value == 3).Key), 10);
      } else if (countOfTypes.ContainsValue(2)) {
        rewards.Add(GetRewardTypeFromSlotType(countOfTypes.FirstOrDefault(c => c.Value == 2).Key), 1);
      }

      return rewards;
    }

    private RewardType GetRewardTypeFromSlotType(SlotType slotType) {
      switch (slotType) {
        case SlotType.Pickaxe : return RewardType.SingleBonus;
        case SlotType.Thunder : return RewardType.LineBonus;
        case SlotType.Typhoon : return RewardType.MixerBonus;
        default:
          return RewardType.SingleBonus;
      }
    }

    /// <summary>
    /// Starts a round, and acts only in Waiting. A free ticket is used first. Without one, 500
    /// coins are charged. If the player has fewer than 500 coins, the Bank window opens with a 500
    /// coin transaction context and no round starts.
    /// </summary>
    private void SlotsButtonOnClick() {
      switch (_state) {
        case ScratchLotteryWindowState.Waiting:
          if (_scratchLotteryController.GetData().Tickets > 0) {
            _scratchLotteryController.GetData().Tickets--;
            _scratchLotteryController.WriteData();
          } else {
            if (_coinsController.GetCoinsCount() >= 500) {
              _coinsController.DecreaseCoinsCount(500);
              _mainAnalyticsController.SendScratchLotteryPurchaseEvent();
            } else {
              _windowsController.OpenWindow(WindowType.Bank, new BankWindowParams(new TransactionContext(TransactionReason.ScratchLottery, 500)));
              return;
            }
          }

          // Saved before the state changes, so the paid round is marked in progress even if the
          // window is closed right away.
          _scratchLotteryController.GetData().IsInProcess = true;
          _scratchLotteryController.WriteData();
          SetState(ScratchLotteryWindowState.Choosing);
          break;
      }
    }

    private void SetState(ScratchLotteryWindowState state) {
      _state = state;

      switch (_state) {
        case ScratchLotteryWindowState.Waiting:
          _buttonAnimator.Show(true);
          _helpMessage.SetText(LangElement.ScratchLotteryWindowPressTheButton);

          // Decides whether the button shows the free-ticket label or the paid group.
          bool havesTicket = _scratchLotteryController.GetData().Tickets > 0;

          _buttonTextFree.gameObject.SetActive(havesTicket);
          _buttonGroupPay.SetActive(!havesTicket);

          // The ticket count is placed differently by language. With 2 tickets, Russian shows the
          // free text then " x2", and other languages show "x2 " before the free text.
          if (havesTicket)
            _buttonTextFree.SetText((LanguageController.CurrentLanguage == LangType.RU) 
                ? LanguageController.GetText(LangElement.ScratchLotteryWindowFree) + " x" + _scratchLotteryController.GetData().Tickets 
                : "x" + _scratchLotteryController.GetData().Tickets + " " + LanguageController.GetText(LangElement.ScratchLotteryWindowFree));

          break;
        case ScratchLotteryWindowState.Choosing:
          // Covers every open slot again. Open(false) does nothing for slots that are already
          // covered.
          _slots.ForEach(slot => slot.Open(false));
          _buttonAnimator.Show(false);
          _helpMessage.SetText(LangElement.ScratchLotteryWindowChooseThreeCells);

          ResetListOfPossibleTypes();

          break;
        case ScratchLotteryWindowState.RewardAnimation:
          StartCoroutine(ShowRewardAfterDelay());
          break;
        default:
          break;
      }
    }

    private void ResetListOfPossibleTypes() {
      // Three of each symbol. Drawing three entries without replacement can produce any mix, from
      // three alike to all different.
      _possibleTypes = new List<SlotType> {
        SlotType.Pickaxe, SlotType.Pickaxe, SlotType.Pickaxe,
        SlotType.Thunder, SlotType.Thunder, SlotType.Thunder,
        SlotType.Typhoon, SlotType.Typhoon, SlotType.Typhoon
      };
    }
  }
}
