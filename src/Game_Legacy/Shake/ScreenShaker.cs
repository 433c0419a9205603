/*
 * Shakes the tk2d camera when bonuses are used. Awake records the camera position as the rest
 * point and registers ShakeField. Its handlers call Shake for rhombus and single bonuses, and for
 * line and cross-lines player bonuses. Shake builds seven random points within ±7 in x and y
 * around the rest point, adds a return to it, and plays them as a sequence of 0.015 s linear
 * moves.
 */
using DG.Tweening;
using UnityEngine;

namespace Game_Legacy.Shake
{
    public class ScreenShaker : MonoBehaviour
    {
        public class ShakeField :
            IEventHandler<Bonuses.Events.PlayerUsedBonus>,
            IEventHandler<Bonuses.Events.SingleBonusUsed>,
            IEventHandler<Bonuses.Events.RhombusBonusUsed>
        {
            private readonly ScreenShaker _screenShaker;

            public ShakeField(ScreenShaker screenShaker)
            {
                _screenShaker = screenShaker;
            }

            public void Handle(Bonuses.Events.RhombusBonusUsed eventMessage)
            {
                _screenShaker.Shake();
            }

            public void Handle(Bonuses.Events.SingleBonusUsed eventMessage)
            {
                _screenShaker.Shake();
            }

            public void Handle(Bonuses.Events.PlayerUsedBonus eventMessage)
            {
                if (eventMessage.BonusId == Scenes.Match3.Bonuses.BonusId.Line ||
                    eventMessage.BonusId == Scenes.Match3.Bonuses.BonusId.CrossLines)
                {
                    _screenShaker.Shake();
                }
            }
        }

        [SerializeField] private tk2dCamera _camera;

        /// <summary>
        /// Captured once in Awake; every shake ends back at this stored position even if the camera
        /// was moved in between.
        /// </summary>
        private Vector3 _originalPosition;
        private Sequence _shakeSequence;

        public void Shake()
        {
            var points = new System.Collections.Generic.List<Vector3>();

            for (var i = 0; i < 7; i++)
            {
                points.Add(new Vector3(_originalPosition.x + UnityEngine.Random.Range(-7f, 7f),
                    _originalPosition.y + UnityEngine.Random.Range(-7f, 7f),
                    _originalPosition.z));
            }

            // The last point returns the camera to rest, so a finished shake leaves no offset.
            points.Add(_originalPosition);

            // Killing a running shake keeps two sequences from moving the camera at once. All
            // points are relative to the stored rest position, so a restarted shake still ends
            // there.
            if (_shakeSequence != null && _shakeSequence.IsPlaying())
            {
                _shakeSequence.Kill();
            }

            _shakeSequence = DOTween.Sequence();
            _shakeSequence.SetEase(Ease.Linear);
            foreach (var point in points)
            {
                // Eight moves of 0.015 s make a shake of about 0.12 s.
                _shakeSequence.Append(_camera.transform.DOMove(point, 0.015f).SetEase(Ease.Linear));
            }

            _shakeSequence.Play();
        }

        private void Awake()
        {
            EventSubscriptions.Add<ShakeField>();
            _originalPosition = _camera.transform.position;
        }

        private void OnDestroy()
        {
            EventSubscriptions.Remove<ShakeField>();
        }
    }
}
