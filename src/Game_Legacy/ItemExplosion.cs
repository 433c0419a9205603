/*
 * Explosion effect that plays a sprite animation and hands itself back to the injected pool when
 * the animation completes.
 */
using UnityEngine;
using Zenject;

namespace Game_Legacy
{
    public class ItemExplosion : MonoBehaviour
    {
        [Inject] private IExplosionsPool _explosionsFactory;
        [SerializeField] private tk2dSpriteAnimator _animator;

        public void Initialize()
        {
            // Assigning replaces any earlier handler. Initialize must run before Animate, as
            // ExplosionsPool does when it creates the instance.
            _animator.AnimationCompleted = OnAnimationCompleted;
        }

        public void Animate(string animation)
        {
            _animator.Play(animation);
        }

        void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            _explosionsFactory.ReleaseExplosion(this);
        }
    }
}
