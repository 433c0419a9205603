/*
 * Spins two windrose transforms in opposite directions around Z while IsAnimating is true, and
 * defines a looping scale pulse for three transforms.
 */
using DG.Tweening;
using UnityEngine;

namespace Game_Legacy.Moves
{
    public class MovesAnimator : MonoBehaviour
    {
        private static Vector3 MAIN_ROTATION_VECTOR = new Vector3(0f, 0f, -20f);
        private static Vector3 BACK_ROTATION_VECTOR = new Vector3(0f, 0f, 20f);

        [SerializeField]
        private Transform _windroseMain;
        [SerializeField]
        private Transform _windroseBack;
        [SerializeField]
        private Transform _windroseFlare;

        public bool IsAnimating { get; set; }

        public void StartAnimation()
        {
        }

        private void Update()
        {
            if (!IsAnimating)
            {
                return;
            }
            
            // Multiplying by deltaTime gives a frame-rate independent rate of 20 degrees per
            // second, negative for the main rose and positive for the back rose.
            _windroseMain.Rotate(MAIN_ROTATION_VECTOR * Time.deltaTime);
            _windroseBack.Rotate(BACK_ROTATION_VECTOR * Time.deltaTime);
        }

        /// <summary>
        /// One pulse lasts 0.9 s: it scales up to 1.1 over 0.3 s, then after a 0.3 s delay eases
        /// back to 1 over 0.6 s. The flare's completion calls this method again, so the pulse
        /// repeats.
        /// </summary>
        private void ScaleAnimation()
        {
            _windroseBack.DOScale(1.1f, 0.3f);
            _windroseBack.DOScale(1f, 0.6f).SetDelay(0.3f).SetEase(Ease.OutCubic);

            _windroseMain.DOScale(1.1f, 0.3f);
            _windroseMain.DOScale(1f, 0.6f).SetDelay(0.3f).SetEase(Ease.OutCubic);

            _windroseFlare.DOScale(1.1f, 0.3f);
            _windroseFlare.DOScale(1f, 0.6f).SetDelay(0.3f).OnComplete(ScaleAnimation).SetEase(Ease.OutCubic);
        }
    }
}
