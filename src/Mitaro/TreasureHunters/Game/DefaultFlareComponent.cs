/*
 * Plays one fixed flare clip on demand. Flare shows the animator object and restarts the clip.
 * Clip completion and Unity's OnDisable both hide it again. Initialize must run first so that
 * completion is hooked.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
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

            // Stopping first makes a repeated Flare restart the clip from the beginning.
            _animator.Stop();
            _animator.Play(_animationName);
        }

        public void Initialize()
        {
            _animator.AnimationCompleted = OnAnimationCompleted;
        }

        private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            OnDisable();
        }
        
        private void OnDisable()
        {
            _isFlare = false;
            _animator.gameObject.SetActive(false);
        }
    }
}
