/*
 * Shows a rewarded-ad offer for either coins or moves, as chosen by the AdsContext in
 * AdWindowParams. Initialize activates only the matching reward group, prints the reward amount,
 * registers the SendAnalyticsForAd handler and logs a screen view. A click disables the collider
 * and asks the ads manager to show the ad. The reward callback grants 20 coins or 3 moves, queues
 * the reward for display and publishes an event that the handler turns into analytics. When the ad
 * closes the window closes itself, and OnClose unregisters the handler and tells the caller's
 * callback whether the reward was granted.
 */
using System;
using System.Linq;
using Ads_Legacy;
using Analytics_Legacy.NorneRio;
using Analytics_Legacy.Main;
using Currency;
using Game_Legacy.FreeMoves;
using Game_Legacy.Moves;
using Rewards_Legacy;
using UnityEngine;
using Windows_Legacy.Ad.Events;
using Zenject;

namespace Windows_Legacy.Ad
{
  public class AdWindow : BaseWindow
  {
    [Inject] private readonly IAdsManager _adsManager;
    [Inject] private readonly IMainAnalyticsController _mainAnalyticsController;
    /// <summary>
    /// Optional bindings stay null when the container provides none; only the Moves branch of
    /// OnAdRewarded uses them.
    /// </summary>
    [InjectOptional] private readonly IMovesController _movesController;
    [InjectOptional] private readonly IFreeMovesController _freeMovesController;
    [Inject] private readonly ICoinsController _coinsController;
    [Inject] private readonly IRewardsController _rewardsController;

    /// <summary>
    /// Disabled in GetButtonClick and re-enabled in OnAdClosed, so the click target stays inert
    /// while an ad is showing.
    /// </summary>
    [SerializeField] private BoxCollider _boxCollider;
    private AdWindowParams _params;
    /// <summary>
    /// Stays false unless OnAdRewarded runs, and is handed to the caller's callback in OnClose.
    /// </summary>
    private bool _isSuccess;

    [Serializable]
    private class RewardData
    {
      public Ads_Legacy.AdsContext CallReason;
      public GameObject Group;
      public TextMeshController Count;
    }
    [SerializeField] private System.Collections.Generic.List<RewardData> _rewardsData = new System.Collections.Generic.List<RewardData>();
    
    public override void Initialize(BaseWindowParams @params)
    {
      EventSubscriptions.Add<Windows_Legacy.Ad.EventHandlers.SendAnalyticsForAd>();
      base.Initialize(@params);
      _params = @params as AdWindowParams;
      
      _rewardsData.ForEach(c => c.Group.SetActive(c.CallReason == _params.CallReason));
      // FirstOrDefault gives null when no serialized entry has this call reason, and the switch
      // below dereferences the result for Coins and Moves.
      var data = _rewardsData.FirstOrDefault(c => c.CallReason == _params.CallReason);
      switch (_params.CallReason)
      {
        case AdsContext.Coins:
          // The displayed amounts must match those granted in OnAdRewarded: 20 coins and 3 moves.
          data.Count.SetText(20.ToString());
          break;
        case AdsContext.Moves:
          data.Count.SetText(3.ToString());
          break;
        default:
          // Any other context shows no count, and OnAdRewarded grants nothing for it.
          Debug.LogError($"No implementation for {_params.CallReason}");
          break;
      }
      
      _mainAnalyticsController.SendPaidAdScreenViewEvent(_params.CallReason);
    }

    public override void OnClose()
    {
      EventSubscriptions.Remove<Windows_Legacy.Ad.EventHandlers.SendAnalyticsForAd>();
      base.OnClose();
      // Runs after the base close, passing true only if the reward callback fired; both the params
      // and the callback may be null.
      _params?.Callback?.Invoke(_isSuccess);
    }

    private void GetButtonClick()
    {
      _boxCollider.enabled = false;
      _adsManager.ShowAd(_params.CallReason, OnAdRewarded, OnAdClosed);
    }

    private void OnAdRewarded()
    {
      _isSuccess = true;

      switch (_params.CallReason)
      {
        case AdsContext.Coins:
          _coinsController.IncreaseCoinsCount(20);
          _rewardsController.AddRewardToQueue(RewardType.Coins, 20);
          EventPublisher.Publish(new UserGetCoinsForAd());
          break;
        
        case AdsContext.Moves:
          // Marks free moves as used for this game before adding the 3 moves.
          _freeMovesController.IsFreeMovesUsedInThisGame = true;
          _movesController.IncreaseMoves(3);
          _rewardsController.AddRewardToQueue(RewardType.Moves, 3);
          EventPublisher.Publish(new UserGetMovesForAd());
          break;
      }
    }

    private void OnAdClosed()
    {
      _boxCollider.enabled = true;
      WindowsManager.CloseWindow(WindowType.Ad, true, false);
    }
  }
}
