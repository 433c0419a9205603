/*
 * Window that offers a rewarded ad for coins or moves. Initialize shows only the reward group for
 * the call reason, writes its amount (20 coins or 3 moves) and reports a screen view. The button
 * asks the ads controller to play the ad. On success the window closes, grants the reward and
 * opens the reward window; otherwise it opens the video-skipped window. On close, the caller's
 * callback is told whether the ad succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Effects;
using UnityEngine;
using Zenject;

namespace Windows
{
    public class AdWindow : BaseWindow
    {
        [Inject]
        private readonly IAdsController _adsController;

        [Inject]
        private readonly IAnalyticsController _analyticsController;

        /// <summary>
        /// These optional injections may be null, and the Moves reward branch uses both of them.
        /// </summary>
        [InjectOptional]
        private readonly IMovesController _movesController;

        [InjectOptional]
        private readonly IFreeMovesController _freeMovesController;

        private AdWindowParams _params;
        private bool           _isSuccess;

        [SerializeField]
        private List<RewardData> _rewardsData = new List<RewardData>();

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            _params = @params as AdWindowParams;

            _rewardsData.ForEach(c => c.Group.SetActive(c.CallReason == _params.CallReason));
            // FirstOrDefault gives null when no serialized entry matches the reason, so each
            // supported reason needs one entry.
            var clearRewardData = _rewardsData.FirstOrDefault(c => c.CallReason == _params.CallReason);
            switch (_params.CallReason)
            {
                case AdsCallReason.Coins:
                    // The shown amounts match those passed to the reward window: 20 coins and 3
                    // moves.
                    clearRewardData.Count.SetText(20.ToString());
                    break;
                case AdsCallReason.Moves:
                    clearRewardData.Count.SetText(3.ToString());
                    break;
                default:
                    Debug.LogError($"No implementation for {_params.CallReason}");
                    break;
            }

            _analyticsController.SendPaidAdScreenViewEvent();
        }

        public override void OnClose()
        {
            base.OnClose();

            // _isSuccess stays false unless an ad finished successfully, so closing without
            // watching reports false.
            if (_params != null && _params.Callback != null)
            {
                _params.Callback(_isSuccess);
            }
        }

        private void GetButtonClick()
        {
            _adsController.ShowAd(_params.CallReason, OnAdWatchingFinished);
        }

        private void OnAdWatchingFinished(bool isSuccess)
        {
            _isSuccess = isSuccess;

            if (isSuccess)
            {
                // The ad window is closed before the reward window opens.
                _windowsController.CloseWindow(WindowType.Ad, true);

                switch (_params.CallReason)
                {
                    case AdsCallReason.Coins:
                        UserDataHolder.GiveAdReward();
                        _windowsController.OpenWindow(WindowType.Reward, new RewardWindowParams(RewardType.Coins, 20));
                        break;
                    case AdsCallReason.Moves:
                        // Marks free moves as used for this game, then adds the 3 rewarded moves.
                        _freeMovesController.IsFreeMovesUsedInThisGame = true;
                        _movesController.IncreaseMoves(3);
                        _windowsController.OpenWindow(WindowType.Reward,
                            new RewardWindowParams(RewardType.Moves, 3));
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
            public AdsCallReason CallReason;
            public GameObject    Group;
            public TextMeshController Count;
        }
    }
}
