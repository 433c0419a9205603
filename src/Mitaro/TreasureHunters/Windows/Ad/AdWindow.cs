/*
 * A window that offers a rewarded video in exchange for coins or extra moves, chosen by the call
 * reason in its params. On open it subscribes the analytics handler, shows the reward group that
 * matches the reason with its amount, and sends a screen-view event. After a successful ad the
 * window closes and grants 20 coins or 3 moves, adds a reward-queue entry and publishes an event.
 * A failed ad opens the skipped-video window. OnClose unsubscribes and reports the result to the
 * caller's callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Ads;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Coins;
using Mitaro.TreasureHunters.Game.FreeMoves;
using Mitaro.TreasureHunters.Game.Moves;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Rewards;
using Mitaro.TreasureHunters.Windows.Ad.Events;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.Ad
{
  public class AdWindow : BaseWindow
  {
    [Inject]
    private readonly IAdsController _adsController;
    [Inject]
    private readonly IMainAnalyticsController _mainAnalyticsController;
    [InjectOptional]
    private readonly IMovesController _movesController;
    [InjectOptional]
    private readonly IFreeMovesController _freeMovesController;
    [Inject]
    private readonly ICoinsController _coinsController;
    [Inject]
    private readonly IRewardsController _rewardsController;

    private AdWindowParams _params;
    private Boolean _isSuccess;
    [SerializeField] private List<RewardData> _rewardsData = new List<RewardData>();

    public override void Initialize(BaseWindowParams @params)
    {
      // The handler is removed again in OnClose, so ad reward events reach it only while this
      // window is open.
      EventSubscriptions.Add<EventHandlers.SendAnalyticsForAd>();
      base.Initialize(@params);
      _params = @params as AdWindowParams;
      // Only the group whose reason matches stays active, and the first matching entry supplies
      // the amount text.
      _rewardsData.ForEach(c => c.Group.SetActive(c.CallReason == _params.CallReason));
      var reward = _rewardsData.FirstOrDefault(c => c.CallReason == _params.CallReason);
      switch (_params.CallReason)
      {
        case AdsContext.Coins:
          // The amounts shown match those granted in OnAdWatchingFinished: 20 coins or 3 moves.
          // Any other reason only logs an error.
          reward.Count.SetText(20.ToString());
          break;
        case AdsContext.Moves:
          reward.Count.SetText(3.ToString());
          break;
        default:
          Debug.LogError("No implementation for " + _params.CallReason);
          break;
      }
      _mainAnalyticsController.SendPaidAdScreenViewEvent();
    }

    public override void OnClose()
    {
      EventSubscriptions.Remove<EventHandlers.SendAnalyticsForAd>();
      base.OnClose();
      if (_params != null && _params.Callback != null)
      {
        // _isSuccess is false unless an ad finished successfully, so closing without watching
        // reports false.
        _params.Callback(_isSuccess);
      }
    }

    private void GetButtonClick()
    {
      _adsController.ShowAd(_params.CallReason, OnAdWatchingFinished);
    }

    private void OnAdWatchingFinished(Boolean isSuccess)
    {
      // The result is stored before the window is closed, so the value given to the callback in
      // OnClose is this one.
      _isSuccess = isSuccess;
      if (isSuccess)
      {
        _windowsController.CloseWindow(WindowType.Ad, true, false);
        switch (_params.CallReason)
        {
          case AdsContext.Coins:
            _coinsController.IncreaseCoinsCount(20);
            _rewardsController.AddRewardToQueue(RewardType.Coins, 20);
            EventPublisher.Publish(new UserGetCoinsForAd());
            break;
          case AdsContext.Moves:
            _freeMovesController.IsFreeMovesUsedInThisGame = true;
            _movesController.IncreaseMoves(3);
            _rewardsController.AddRewardToQueue(RewardType.Moves, 3);
            EventPublisher.Publish(new UserGetMovesForAd());
            break;
        }
      }
      else
      {
        _windowsController.OpenWindow(WindowType.VideoSkipped, null);
      }
    }

    [Serializable]
    private class RewardData
    {
      public AdsContext CallReason;
      public GameObject Group;
      public TextMeshController Count;
    }
  }
}
