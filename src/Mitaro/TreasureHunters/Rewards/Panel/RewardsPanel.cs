/*
 * Shows a pop-up for one reward. Show activates the panel, leaves visible only the reward group
 * whose RewardType matches, sets that group's count and alignment, and then slides the panel down
 * into view. ShowCoroutine holds the panel on screen for two seconds and then starts
 * HideCoroutine. HideCoroutine slides the panel back up, deactivates it and invokes the caller's
 * callback, and OnClick can cut the two-second hold short. Initialize must run before Show,
 * because it caches the Transform that the tweens move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.RegularOffers;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Sound;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Rewards.Panel
{
    public class RewardsPanel : MonoBehaviour
    {
        /// <summary>
        /// The hidden position is 150 units above the shown one (y 80 against -70), and z stays
        /// -950 in both.
        /// </summary>
        private static Vector3 _hideStatePosition = new Vector3(0, 80, -950);
        private static Vector3 _showStatePosition = new Vector3(0, -70, -950);
        
        [Inject]
        private readonly IScenesController _scenesController;
        [Inject]
        private readonly IRegularOffersController _regularOffersController;
        [Inject]
        private readonly IMainAnalyticsController _mainAnalyticsController;
        
        private Action _callback;
        private Transform _transform;
        /// <summary>
        /// True only during the two-second hold, so clicks during either slide are ignored.
        /// </summary>
        private bool _isShow;
        private Coroutine _showCoroutine;
        
        [SerializeField]
        private List<BaseRewardGroup> _rewardGroups = new List<BaseRewardGroup>();

        public void Initialize()
        {
            _transform = GetComponent<Transform>();
            _transform.localPosition = _hideStatePosition;
        }
        
        public void Show(RewardData @params, Action callback)
        {
            gameObject.SetActive(true);
            _callback = callback;

            SoundController.Play(SoundType.Buy);
            
            _rewardGroups.ForEach(c => c.gameObject.SetActive(c.RewardType == @params.RewardType));
            // A group with the requested RewardType must be in the list, because the result is
            // used right away.
            var rewardGroup = _rewardGroups.FirstOrDefault(c => c.RewardType == @params.RewardType);
            rewardGroup.SetCount(@params.Count);
            rewardGroup.GetComponent<AlignmentObject>().Align();
            
            _showCoroutine = StartCoroutine(ShowCoroutine());
        }

        private IEnumerator ShowCoroutine()
        {
            _transform.DOLocalMove(_showStatePosition, 0.5f).SetEase(Ease.OutSine);
            yield return new WaitForSeconds(0.5f);
            _isShow = true;
            
            yield return new WaitForSeconds(2f);
            _isShow = false;
            
            StartCoroutine(HideCoroutine());
        }

        private IEnumerator HideCoroutine()
        {
            _transform.DOLocalMove(_hideStatePosition, 0.5f).SetEase(Ease.InSine);
            yield return new WaitForSeconds(0.5f);
            // Deactivating the object stops its coroutines, but this iterator still runs to its
            // end in the current step, so the callback still fires.
            gameObject.SetActive(false);
            _callback();
        }

        private void OnClick()
        {
            if (!_isShow) return;
            
            if (_showCoroutine != null)
                StopCoroutine(_showCoroutine);
            _isShow = false;
            
            StartCoroutine(HideCoroutine());
        }
    }
}
