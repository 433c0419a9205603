/*
 * Plays a purchase sound and shows the reward group for the given type with its count, then closes
 * on any click or after a set time. On close it runs the caller's action, except in one paywall
 * case on the map scene, where that action is replaced by one that opens the next season and its
 * window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using RegularOffers;
using Scenes;

namespace Windows
{
	public class RewardWindow : BaseWindow
	{
		[Inject]
		private readonly IScenesController _scenesController;

		[Inject]
		private readonly IRegularOffersController _regularOffersController;

		[Inject]
		private readonly IAnalyticsController _analyticsController;

		[SerializeField]
		private float _timeToClose;

		private float _time;

		[SerializeField]
		private List<BaseRewardGroup> _rewardGroups = new List<BaseRewardGroup>();

		private RewardWindowParams _params;
		
		public override void Initialize(BaseWindowParams  @params)
		{
			base.Initialize(@params);

			SoundController.Play(SoundType.Purchase);
			
			_params = @params as RewardWindowParams;
			
			_rewardGroups.ForEach(c =>
			{
				c.gameObject.SetActive(c.RewardType == _params.RewardType);
			});
			
			var group = _rewardGroups.FirstOrDefault(c => c.RewardType == _params.RewardType);						
			group.SetCount(_params.Count);

			_time = 0;

			StartCoroutine(Timer());
		}

		public override void OnClose()
		{
			base.OnClose();
			
			StopAllCoroutines();

			// The replacement applies only for a paywall reward on the map scene at opened level
			// 20; the caller's own callback is dropped in that case.
			if(_params.RewardType == RewardType.Paywall && _scenesController.CurrentScene == SceneId.Map && UserDataHolder.GetOpenedLevel().OpenedLevel == 20)
			{
				Action callback = () =>
				{										
					var offerController = _regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole);
					UserDataHolder.OpenSeason(UserDataHolder.GetOpenedLevel().OpenedSeason, true);
					offerController.DecreaseMapsCount();
					_analyticsController.SendOpenEpisodeScreenViewEvent();
					_windowsController.OpenWindow(global::WindowType.NewSeason, null);
				};

				_params.OnClosedCallback = callback;
			}
			
			if(_params.OnClosedCallback != null) _params.OnClosedCallback();
		}
		
		private void Update()
		{
			if (Input.GetMouseButtonDown(0) && !_isClosing)
			{
				// _isClosing keeps repeated clicks during the close from requesting it again.
				_windowsController.CloseWindow(WindowType, true);
			}
		}
		
		private IEnumerator Timer()
		{
			while (true)
			{
				// Time accumulates per frame, so with _timeToClose of 3 the window closes on the
				// first frame after 3 seconds have passed.
				yield return new WaitForEndOfFrame();

				if (_isClosing)
				{
					yield break;
				}
				
				_time += Time.deltaTime;
								
				if (_time > _timeToClose)
				{					
					_windowsController.CloseWindow(WindowType, true);
					yield break;
				}				
			}
		}
	}
}
