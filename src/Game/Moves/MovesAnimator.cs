/*
 * Animates three windrose transforms once StartAnimation is called. Update spins the main and back
 * roses in opposite directions. A DOTween pulse grows all three to 1.1 and shrinks them back to 1.
 * The pulse restarts itself from the flare tween's completion callback, so it loops without end.
 */
using DG.Tweening;
using UnityEngine;

namespace Game.Moves {
    public class MovesAnimator : MonoBehaviour {
        /// <summary>
        /// Each vector is multiplied by Time.deltaTime, so it gives degrees per second about z.
        /// </summary>
        private static Vector3 MAIN_ROTATION_VECTOR = new Vector3(0, 0, -20f);
        private static Vector3 BACK_ROTATION_VECTOR = new Vector3(0, 0, 20f);

        [SerializeField] private Transform _windroseMain;
        [SerializeField] private Transform _windroseBack;
        [SerializeField] private Transform _windroseFlare;

        public bool IsAnimating { get; set; }

        public void StartAnimation() {
            IsAnimating = true;

            ScaleAnimation();
        }

        void Update() {
            if (!IsAnimating) {
                return;
            }

            _windroseMain.Rotate(MAIN_ROTATION_VECTOR * Time.deltaTime);
            _windroseBack.Rotate(BACK_ROTATION_VECTOR * Time.deltaTime);
        }

        private void ScaleAnimation() {
            _windroseBack.DOScale(1.1f, 0.3f);
            // The shrink is delayed by 0.3 s so it starts when the 0.3 s grow ends, making one
            // pulse 0.9 s.
            _windroseBack.DOScale(1, 0.6f).SetEase(Ease.OutCubic).SetDelay(0.3f);

            _windroseMain.DOScale(1.1f, 0.3f);
            _windroseMain.DOScale(1, 0.6f).SetEase(Ease.OutCubic).SetDelay(0.3f);

            _windroseFlare.DOScale(1.1f, 0.3f);
            _windroseFlare.DOScale(1, 0.6f).SetEase(Ease.OutCubic).SetDelay(0.3f).OnComplete(ScaleAnimation);
        }
    }
}
