/*
 * Map button that opens the scratch lottery window. UpdateState always shows the button, and shows
 * the free label when tickets remain or a lottery is in progress. It then either starts a loop
 * that replays the button animation or resets the scale.
 */
using System.Collections;
using UnityEngine;
using Windows;
using Windows.ScratchLottery;
using Zenject;

namespace Map
{
    public class ScratchLotteryButton : BaseAnchorButton
    {
        [Inject] private readonly IWindowsController _windowsController;
        [Inject] private readonly PlayerPrefsDataHolder<ScratchLotteryData> _dataHolder;

        [SerializeField] private TextMeshController _freeText;
        [SerializeField] private Animation _animator;

        private void OnClick()
        {
            _windowsController.OpenWindow(WindowType.ScratchLottery);
        }

        public override void UpdateState()
        {
            gameObject.SetActive(true);

            var isHaveLottery = _dataHolder.Data.Tickets > 0 || _dataHolder.Data.IsInProcess;
            _freeText.gameObject.SetActive(isHaveLottery);

            // Stops the clip and any running loop first, so repeated UpdateState calls never stack
            // coroutines.
            _animator.Stop();
            StopAllCoroutines();
            if (isHaveLottery)
            {
                StartCoroutine(AnimationCoroutine());
            }
            else
            {
                // Stopping the clip leaves the transform as it was, so the scale is reset here.
                transform.localScale = Vector3.one;
            }
        }

        private IEnumerator AnimationCoroutine()
        {
            while (true)
            {
                // The integer Random.Range leaves out its upper bound, so each wait is 4 or 5
                // whole seconds.
                yield return new WaitForSeconds(Random.Range(4, 6));
                _animator.Play("ScratchLotteryButtonAnimation");
            }
        }

        private void Start()
        {
            UpdateState();
        }
    }
}
