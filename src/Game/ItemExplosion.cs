/*
 * One pooled explosion effect: Initialize hooks the animator's completion callback, Animate plays
 * a named clip, and when the clip ends the explosion returns itself to the injected pool.
 */
using UnityEngine;
using Zenject;

namespace Game
{
    public class ItemExplosion : MonoBehaviour
    {
        [Inject]
        private IExplosionsPool _explosionsFactory;

        [SerializeField]
        private tk2dSpriteAnimator _animator;

        public void Initialize()
        {
            _animator.AnimationCompleted = OnAnimationCompleted;
        }

        public void Animate(string animation)
        {
            _animator.Play(animation);
        }

        private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            _explosionsFactory.ReleaseExplosion(this);
        }
    }
}
