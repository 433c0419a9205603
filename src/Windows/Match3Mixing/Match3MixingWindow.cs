/*
 * Slide-in banner window. Show moves it down from 7.5 units above its position to local Y 0; once
 * that ends it arms closing and starts a two-second coroutine that closes it, and a tap can close
 * it sooner. Hiding slides it to local Y -7.5 and destroys it. The params callback runs once the
 * close completes.
 */
namespace Windows.Match3Mixing
{
    using System.Collections;
    using DG.Tweening;
    using UnityEngine;
    using Utils;
    using Utils.Extensions;
    using Utils.Extensions.Coroutines;
    
    public class Match3MixingWindow : ParameterizedWindow<Match3MixingWindowParams>
    {
        [SerializeField] private tk2dSlicedSprite _backgroundSprite;
        [SerializeField] private tk2dUIItem _uiItem;
        
        /// <summary>
        /// Set only after the show animation ends, so taps made during the slide-in are ignored.
        /// </summary>
        private bool _readyToClose;
        /// <summary>
        /// Set when the hide animation starts, so a later tap or the coroutine cannot start a
        /// second close.
        /// </summary>
        private bool _isClosing;
        private Coroutine _closingCoroutine;
        
        
        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);

            _uiItem.OnClick += OnClick;
            
            var camera = TaggedCameras.GetCamera(TaggedCameraId.Windows).GetComponent<tk2dCamera>();
            var screenExtents = camera.ScreenExtents;

            // Stretches the background width to 100 times the windows camera's screen extent
            // width; for example, an extent width of 12 gives 1200.
            _backgroundSprite.dimensions = _backgroundSprite.dimensions.SetX(screenExtents.width * 100);
        }


        public override void Teardown()
        {
            base.Teardown();
            
            _uiItem.OnClick -= OnClick;
        }
        
        
        protected override void Show(bool value)
        {
            if (value == true)
            {
                transform.localScale = Vector3.one;
                // Starts 7.5 above the current local position; the tween below then moves local Y
                // to 0.
                transform.localPosition = transform.localPosition.AddY(7.5f);
                gameObject.SetActive(true);
                
                transform.DOLocalMoveY(0, .5f)
                    .SetEase(Ease.OutBack)
                    .OnComplete(() =>
                    {
                        _readyToClose = true;
                        _closingCoroutine = CoClose().Execute(this);
                    });
            }
            else
            {
                transform.DOLocalMoveY(-7.5f, .4f)
                    .SetEase(Ease.InBack)
                    .OnComplete(Destroy);
                _isClosing = true;
            }
        }
        
        
        private IEnumerator CoClose()
        {
            yield return new WaitForSeconds(2f);
            
            OnClick();
        }
        
        
        private void OnClick()
        {
            if (_readyToClose == false || _isClosing == true)
            {
                return;
            }

            // A tap before the two seconds are up stops the pending coroutine, so it does not call
            // OnClick again.
            if (_closingCoroutine != null)
            {
                _closingCoroutine.StopExecuting(this);
            }
            CloseThisWindow().Then(_params.OnClosed);
        }
    }
}
