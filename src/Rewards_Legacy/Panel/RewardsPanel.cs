/*
 * Slides a reward banner down into view, shows only the group matching the reward's type with its
 * count, then slides it back up and invokes the caller's callback. Initialize must run first to
 * cache the transform and park it at the hidden position. Show starts CoShow, which tweens in over
 * 0.5s, holds for 2s, then starts CoHide. A click during the hold cuts it short.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Models.Roots.Players.Other;
using UnityEngine;
using Sounds;
using Utils.Extensions.Coroutines;

namespace Rewards_Legacy.Panel
{
    public class RewardsPanel : MonoBehaviour
    {
        private static readonly Vector3 _hideStatePosition = new Vector3(0f, 80f, -950f);
        private static readonly Vector3 _showStatePosition = new Vector3(0f, -70f, -950f);
        
        private Action _callback;
        private Transform _transform;

        /// <summary>
        /// True only during the 2s hold, so clicks while sliding in or out are ignored.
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

        public void Show(Reward @params, Action callback)
        {
            gameObject.SetActive(true);
            
            _callback = callback;
            
            SoundsPlayer.Play(SoundId.Buy);
            
            _rewardGroups.ForEach(c => c.gameObject.SetActive(c.RewardType == @params.RewardType));

            // The reward's type must have a group in _rewardGroups; otherwise FirstOrDefault
            // returns null and the next line fails.
            var currentGroup = _rewardGroups.FirstOrDefault(c => c.RewardType == @params.RewardType);
            currentGroup.SetCount(@params.Count);
            currentGroup.GetComponent<AlignmentObject>().Align();

            _showCoroutine = StartCoroutine(CoShow());
        }
        

        private IEnumerator CoShow()
        {
            _transform.DOLocalMove(_showStatePosition, 0.5f).SetEase(Ease.OutSine);
            yield return new WaitForSeconds(0.5f);
            _isShow = true;
            yield return new WaitForSeconds(2.0f);
            _isShow = false;
            CoHide().Execute(this);
        }
        
        private IEnumerator CoHide()
        {
            _transform.DOLocalMove(_hideStatePosition, 0.5f).SetEase(Ease.InSine);
            yield return new WaitForSeconds(0.5f);
            gameObject.SetActive(false);
            // The callback runs only after the slide-out finishes and the panel is deactivated.
            _callback.Invoke();
        }

        private void OnClick()
        {
            if (!_isShow)
                return;

            // Stopping CoShow keeps it from starting a second hide once its hold would have ended.
            if (_showCoroutine != null)
                StopCoroutine(_showCoroutine);

            _isShow = false;
            StartCoroutine(CoHide());
        }
    }
}
