/*
 * Slides a reward banner in, keeps it up for two seconds, slides it out and then calls the
 * callback passed to Show. Show activates only the group matching the entry's RewardType. A group
 * for every type that can be shown must be in the list, because the first match is used directly.
 */
using System;
using System.Collections;
using System.Linq;
using Analytics.Main;
using DG.Tweening;
using RegularOffers;
using Scenes;
using Sound;
using UnityEngine;
using Zenject;

namespace Rewards.Panel
{
	public class RewardsPanel : MonoBehaviour
	{
		[SerializeField] private System.Collections.Generic.List<BaseRewardGroup> _rewardGroups = new System.Collections.Generic.List<BaseRewardGroup>();

		[Inject] private readonly IScenesController _scenesController;
		[Inject] private readonly IRegularOffersController _regularOffersController;
		[Inject] private readonly IMainAnalyticsController _mainAnalyticsController;

		/// <summary>
		/// Hidden at y 80 and shown at y -70, so the panel travels 150 units down into view.
		/// </summary>
		private static readonly Vector3 _hideStatePosition = new Vector3(0f, 80f, -950f);
		private static readonly Vector3 _showStatePosition = new Vector3(0f, -70f, -950f);
		
		private Action _callback;

		private Transform _transform;
		private bool _isShow;
		private Coroutine _showCoroutine;
		
		public void Initialize()
		{
			_transform = GetComponent<Transform>();
			_transform.localPosition = _hideStatePosition;
		}

		public void Show(RewardData @params, Action callback)
		{
			gameObject.SetActive(true);
			
			_callback = callback;
			SoundPlayer.Play(SoundType.Buy);

			_rewardGroups.ForEach(c => c.gameObject.SetActive(c.RewardType == @params.RewardType));

			var activeRewardGroup = _rewardGroups.FirstOrDefault(c => c.RewardType == @params.RewardType);
			activeRewardGroup.SetCount(@params.Count);
			activeRewardGroup.GetComponent<AlignmentObject>().Align();

			// The handle is kept so a click can stop the timed sequence before it starts its own
			// hide.
			_showCoroutine = StartCoroutine(ShowCoroutine());
		}

		private IEnumerator ShowCoroutine()
		{
			_transform.DOLocalMove(_showStatePosition, 0.5f).SetEase(Ease.OutSine);
			yield return new WaitForSeconds(0.5f);
			// Clicks are accepted only from the end of the slide-in until the two-second wait
			// ends.
			_isShow = true;

			yield return new WaitForSeconds(2f);
			_isShow = false;

			StartCoroutine(HideCoroutine());
		}

		private IEnumerator HideCoroutine()
		{
			_transform.DOLocalMove(_hideStatePosition, 0.5f).SetEase(Ease.InSine);
			yield return new WaitForSeconds(0.5f);
			gameObject.SetActive(false);
			// The callback runs only after the slide-out finishes and the object is deactivated,
			// so the next entry cannot overlap this one.
			_callback();
		}
		
		private void OnClick()
		{
			if (!_isShow)
			{
				return;
			}

			// Stopping the show coroutine keeps it from starting a second hide after this one.
			if (_showCoroutine != null)
			{
				StopCoroutine(_showCoroutine);
			}

			_isShow = false;
			StartCoroutine(HideCoroutine());
		}
	}
}
