/*
 * Plays one fixed tk2d clip as a flare and hides the animator when the clip completes; Initialize
 * must run first to hook the completion handler.
 */
using UnityEngine;

public class DefaultFlareComponent : MonoBehaviour, IFlareComponent
{
    [SerializeField] private tk2dSpriteAnimator _animator;
    [SerializeField] private string _animationName;

    private bool _isFlare;

    #region Public Methods

    public void Flare()
    {
        if (_isFlare)
        {
            return;
        }

        _isFlare = false;
        _animator.gameObject.SetActive(true);
        // Stopping before Play restarts the clip even while it is running.
        _animator.Stop();
        _animator.Play(_animationName);
    }

    public void Initialize()
    {
        _animator.AnimationCompleted = OnAnimationCompleted;
    }

    #endregion

    #region Non-public Methods

    private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        OnDisable();
    }

    /// <summary>
    /// Unity also calls this when the component is disabled.
    /// </summary>
    private void OnDisable()
    {
        _isFlare = false;
        _animator.gameObject.SetActive(false);
    }

    #endregion
}
