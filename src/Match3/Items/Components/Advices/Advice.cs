using DG.Tweening;
using UnityEngine;

namespace Match3.Items.Components.Advices
{
    /// <summary>
    /// The hint on an item that takes part in a possible move: the item pulses until the hint
    /// stops, then gets its scale back.
    /// </summary>
    public class Advice : MonoBehaviour
    {
        private const float PULSE_SCALE = 1.15f;
        private const float PULSE_DURATION = 0.4f;

        private Tween _tween;

        public void StartAdvice()
        {
            StopAdvice();

            Pulse(Vector3.one * PULSE_SCALE);
        }

        public void StopAdvice()
        {
            if (_tween != null)
            {
                _tween.Kill();
                _tween = null;
            }

            transform.localScale = Vector3.one;
        }

        private void Pulse(Vector3 scale)
        {
            var next = scale == Vector3.one ? Vector3.one * PULSE_SCALE : Vector3.one;
            _tween = transform.DOScale(scale, PULSE_DURATION).OnComplete(() => Pulse(next));
        }
    }
}
