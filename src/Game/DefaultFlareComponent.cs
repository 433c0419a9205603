/*
 * DefaultFlareComponent plays one inspector-named flare clip on request. It shows the animator's
 * GameObject for the clip and hides it again when the clip completes or when the component is
 * disabled.
 */
using UnityEngine;

namespace Game
{
    public class DefaultFlareComponent : MonoBehaviour, IFlareComponent
    {
        [SerializeField] private tk2dSpriteAnimator _animator;
        [SerializeField] private string _animationName;

        private bool _isFlare;

        public void Flare()
        {
            if (_isFlare)
            {
                return;
            }

            _isFlare = false;
            _animator.gameObject.SetActive(true);
            // Stop before Play restarts the clip from the beginning if a flare is already playing.
            _animator.Stop();
            _animator.Play(_animationName);
        }

        public void Initialize()
        {
            _animator.AnimationCompleted = OnAnimationCompleted;
        }


        #region private methods

        private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            OnDisable();
        }

        /// <summary>
        /// As a Unity message, this also runs when the component is disabled, so the flare object
        /// is hidden then too.
        /// </summary>
        private void OnDisable()
        {
            _isFlare = false;
            _animator.gameObject.SetActive(false);
        }

        #endregion
    }
}
