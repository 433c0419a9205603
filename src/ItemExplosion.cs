/*
 * One pooled explosion animation. Initialize must run first to hook the animator's completion
 * callback; Animate then plays a named clip, and when the clip ends the object returns itself to
 * the injected explosions pool.
 */
using UnityEngine;
using Zenject;

public class ItemExplosion : MonoBehaviour {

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
