/*
 * Offers a rewarded ad for coins or moves, chosen by the CallReason in AdWindowParams. Initialize
 * shows only the reward group for that reason and its amount, and registers the SendAnalyticsForAd
 * handler until OnClose removes it. If the ad succeeds, the window closes, grants the reward,
 * queues it for display and publishes an event for analytics. If it fails, the VideoSkipped window
 * opens. OnClose passes the stored result to the caller's callback.
 */
using System;
using System.Linq;
using Ads;
using Analytics.NorneRio;
using Analytics.Main;
using Coins;
using Game.FreeMoves;
using Game.Moves;
using Rewards;
using UnityEngine;
using Zenject;
using Currency;

namespace Windows.Ad
{
	public class AdWindow : BaseWindow
	{
        [Inject] private readonly IAdsController _adsController;
        [Inject] private readonly IMainAnalyticsController _mainAnalyticsController;

        [InjectOptional] private readonly IMovesController _movesController;
        [InjectOptional] private readonly IFreeMovesController _freeMovesController;
        [Inject] private readonly ICoinsController _coinsController;
	    [Inject] private readonly IRewardsController _rewardsController;

	    private AdWindowParams _params;
		private bool _isSuccess;

        [SerializeField] private System.Collections.Generic.List<RewardData> _rewardsData = new System.Collections.Generic.List<RewardData>();

        public override void Initialize(BaseWindowParams @params)
        {
            EventSubscriptions.Add<EventHandlers.SendAnalyticsForAd>();
            
            base.Initialize(@params);
            // The params must be AdWindowParams: the as cast gives null otherwise, and the next
            // lines read from the result.
            _params = @params as AdWindowParams;

            _rewardsData.ForEach(c =>
            {
                c.Group.SetActive(c.CallReason == _params.CallReason);
            });

	        // _rewardsData needs an entry for Coins and for Moves, since the result is used
	        // without a null check in those cases. The amounts 20 and 3 shown here must match the
	        // amounts granted in OnAdWatchingFinished.
	        var currentRewardData = _rewardsData.FirstOrDefault(c => c.CallReason == _params.CallReason);
	        switch (_params.CallReason)
	        {
				case AdsContext.Coins:
					currentRewardData.Count.SetText(20.ToString());
					break;
				case AdsContext.Moves:
					currentRewardData.Count.SetText(3.ToString());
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
                _params.Callback(_isSuccess);
        }
			
		private void GetButtonClick()
		{
			_adsController.ShowAd(_params.CallReason, OnAdWatchingFinished);
		}
		
		private void OnAdWatchingFinished(bool isSuccess)
		{
			// Stored first, so the result is already set whenever OnClose hands it to the
			// callback.
			_isSuccess = isSuccess;
			
			if (isSuccess)
			{
				_windowsController.CloseWindow(WindowType.Ad);
	
				switch (_params.CallReason)
				{
					case AdsContext.Coins:
						_coinsController.IncreaseCoinsCount(20);
						_rewardsController.AddRewardToQueue(RewardType.Coins, 20);

                        EventPublisher.Publish(new Events.UserGetCoinsForAd());
						break;
					case AdsContext.Moves:
						// Both move controllers must be bound for this case, because they are
						// injected with InjectOptional and can otherwise be null.
						_freeMovesController.IsFreeMovesUsedInThisGame = true;
                        _movesController.IncreaseMoves(3);
						_rewardsController.AddRewardToQueue(RewardType.Moves, 3);

                        EventPublisher.Publish(new Events.UserGetMovesForAd());
						break;
				}
			}
			else
			{
				_windowsController.OpenWindow(WindowType.VideoSkipped);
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
