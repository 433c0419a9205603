/*
 * Plays the low-moves warning on the windrose. Once started, Update spins the main and back layers
 * in opposite directions each frame while IsAnimating holds. A chain of scale tweens pulses all
 * three layers in a repeating loop.
 */
using DG.Tweening;
using Mitaro.TreasureHunters.Sound;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Moves
{
    public class MovesAnimator : MonoBehaviour
    {
        #region Fields

        [SerializeField] private Transform _windroseMain;
        [SerializeField] private Transform _windroseBack;
        [SerializeField] private Transform _windroseFlare;

        #endregion Fields

        #region Propeties

        public bool IsAnimating { get; set; }

        #endregion Propeties

        public void StartAnimation()
        {
            IsAnimating = true;
            ScaleAnimation();
        }

        /// <summary>
        /// Twenty degrees per second about Z, multiplied by Time.deltaTime so the speed does not
        /// depend on frame rate; the opposite signs turn the layers opposite ways.
        /// </summary>
        private static Vector3 MAIN_ROTATION_VECTOR = new Vector3(0, 0, -20f);
        private static Vector3 BACK_ROTATION_VECTOR = new Vector3(0, 0, 20f);

        private void Update()
        {
            if (!IsAnimating)
                return;

            _windroseMain.Rotate(MAIN_ROTATION_VECTOR * Time.deltaTime);
            _windroseBack.Rotate(BACK_ROTATION_VECTOR * Time.deltaTime); 
        }

        /// <summary>
        /// Each layer grows to 1.1 over 0.3 s, then eases back to 1 over 0.6 s after a 0.3 s delay.
        /// The flare's completion restarts the whole pulse, which gives a 0.9 s cycle that never
        /// checks IsAnimating.
        /// </summary>
        private void ScaleAnimation()
        {
            _windroseBack.DOScale(1.1f, 0.3f);
            _windroseBack.DOScale(1, 0.6f).SetDelay(0.3f).SetEase(Ease.OutCubic);
            _windroseMain.DOScale(1.1f, 0.3f);
            _windroseMain.DOScale(1, 0.6f).SetDelay(0.3f).SetEase(Ease.OutCubic);
            _windroseFlare.DOScale(1.1f, 0.3f);
            _windroseFlare.DOScale(1, 0.6f).SetDelay(0.3f).SetEase(Ease.OutCubic).OnComplete(ScaleAnimation);
        }
    }
}
