/*
 * Plays a repeating hop animation on _content to hint at an item. StartHint starts a coroutine
 * loop that lasts until StopHint clears the flag, stops the coroutine, kills the current tween and
 * puts the content back at its local origin.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class DefaultHintComponent : MonoBehaviour, IHintComponent
    {
        [SerializeField] private Transform _content;
        private Tweener _hintTweener;
        private bool _isHinting;
        
        private Coroutine _hintCoroutine;
        
        public void StartHint()
        {
            if (_isHinting)
            {
                return;
            }

            // Unity runs a coroutine up to its first yield at once, so _isHinting is already true
            // when this call returns and a second StartHint is ignored.
            _hintCoroutine = StartCoroutine(AnimateHintCoroutine());
        }

        public void StopHint()
        {
            _isHinting = false;
            
            if (_hintCoroutine != null)
            {
                StopCoroutine(_hintCoroutine);
            }

            if (_hintTweener != null)
            {
                _hintTweener.Kill();
            }

            // Resetting to zero puts the content back in place even if a tween was killed partway
            // through its move.
            _content.transform.localPosition = Vector3.zero;
        }
        
        private IEnumerator AnimateHintCoroutine()
        {
            _isHinting = true;
            // One cycle rises 10 units in 0.2 seconds, waits, falls back with a bounce, and rests
            // for 1.7 seconds, which is 1.9 seconds in total.
            while (_isHinting)
            {
                _hintTweener = _content.DOLocalMove(Vector3.zero.AddY(10f), 0.2f);

                yield return new WaitForSeconds(0.2f);

                _hintTweener = _content.DOLocalMove(Vector3.zero, 0.2f)
                    .SetEase(Ease.OutBounce);

                yield return new WaitForSeconds(1.7f);
            }
        }
    }
}
