/*
 * Always shows the scratch lottery button, and a click opens the scratch lottery window. When
 * tickets remain or a round is in process, it also shows the free label and replays a button
 * animation every four or five seconds.
 */
using System.Collections;
using Mitaro.TreasureHunters.Windows;
using Mitaro.TreasureHunters.Windows.ScratchLottery;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Map
{
	public class ScratchLotteryButton : BaseAnchorButton 
	{
		[Inject] private readonly PlayerPrefsDataHolder<ScratchLotteryData> _dataHolder;
		[Inject] private readonly IWindowsController _windowsController;
		[SerializeField] private TextMeshController _freeText;
		[SerializeField] private Animation _animator;

		public override void UpdateState()
		{
			gameObject.SetActive(true);
			var show = _dataHolder.Data.Tickets > 0 || _dataHolder.Data.IsInProcess;
			_freeText.gameObject.SetActive(show);
			_animator.Stop();
			// Stopping the old coroutines keeps repeated UpdateState calls from running several
			// animation loops at once.
			StopAllCoroutines();
			if (show)
			{
				StartCoroutine(AnimationCoroutine());
			}
			else
			{
				transform.localScale = Vector3.one;
			}
		}

		private void OnClick()
		{
			_windowsController.OpenWindow(WindowType.ScratchLottery);
		}

		private void Start()
		{
			UpdateState();
		}

		private IEnumerator AnimationCoroutine()
		{
			while (true)
			{
				// The int overload excludes the maximum, so each wait is 4 or 5 seconds.
				yield return new WaitForSeconds(Random.Range(4, 6));
				_animator.Play("ScratchLotteryButtonAnimation");
			}
		}
	}
}
