/*
 * Pooled line explosion effect. Two sprites grow from a start scale to an end scale and fade from
 * a start alpha to an end alpha, while an optional frame animation plays, rotated for horizontal
 * or vertical lines. Play stores the release callback, resets the visuals and starts DOTween
 * tweens. When the right sprite's fade completes, the animator object is hidden and the callback
 * receives this instance.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class LineExplosion : MonoBehaviour
{
    [SerializeField] private tk2dSprite				_spriteLeft;
    [SerializeField] private tk2dSprite				_spriteRight;
	[SerializeField] private tk2dSpriteAnimator		_explodeAnimator;

    [SerializeField] private Vector3				_startScale;
    [SerializeField] private Vector3				_endScale;

    [SerializeField] private float					_startAlpha;
    [SerializeField] private float					_endAlpha;

    [SerializeField] private Transform				_transform;

    private Action<LineExplosion> _callback;

    /// <summary>
    /// Restores start scale and alpha and hides the animator, undoing what the previous play's
    /// tweens left behind.
    /// </summary>
    public void Reset()
    {
        _spriteLeft.transform.localScale = _startScale;
        _spriteRight.transform.localScale = _startScale;

        _spriteLeft.color = new UnityEngine.Color(_spriteLeft.color.r, _spriteLeft.color.g, _spriteLeft.color.b, _startAlpha);
        _spriteRight.color = new UnityEngine.Color(_spriteLeft.color.r, _spriteLeft.color.g, _spriteLeft.color.b, _startAlpha);
		
        _explodeAnimator.gameObject.SetActive(false);
    }

    public void Play(LineExplosionDirection direction, Action<LineExplosion> callback)
    {
        _callback = callback;

        // Resetting before the tweens start means a reused instance always animates from the start
        // values.
        Reset();

        switch (direction)
        {
            case LineExplosionDirection.Horizontal:
                _transform.localRotation = Quaternion.Euler(Vector3.zero);
                break;
            case LineExplosionDirection.Vertical:
                // Vertical is the horizontal layout turned -90 degrees about Z.
                _transform.localRotation = Quaternion.Euler(Vector3.zero.SetZ(-90));
                break;
        }

        if (_explodeAnimator != null)
        {
            _explodeAnimator.gameObject.SetActive(true);
            // Restarting from frame zero replays the whole animation on each use; Resume covers an
            // animator left paused.
            _explodeAnimator.StopAndResetFrame();
            _explodeAnimator.Play();
            
            if (_explodeAnimator.Paused)
            {
                _explodeAnimator.Resume();
            }
        }
        
        _spriteLeft.transform
            .DOScale(_endScale, 0.5f)
            .SetEase(Ease.InOutCubic);

        _spriteRight.transform
            .DOScale(_endScale, 0.5f)
            .SetEase(Ease.InOutCubic);

        // The fades take 0.9 seconds, longer than the 0.5 second scale tweens, so the end of a
        // fade marks the end of the whole effect.
        DOTween.ToAlpha(
                () => _spriteLeft.color,
                x => _spriteLeft.color = x, _endAlpha, 0.9f)
            .SetEase(Ease.InOutCubic);

        DOTween.ToAlpha(
                () => _spriteRight.color,
                x => _spriteRight.color = x, _endAlpha, 0.9f)
            .SetEase(Ease.InOutCubic)
            .OnComplete(OnExplodeAnimationCompleted);
    }

    /// <summary>
    /// Hides the animator and passes this instance to the callback given to Play.
    /// </summary>
    private void OnExplodeAnimationCompleted()
    {
        _explodeAnimator.gameObject.SetActive(false);
        _callback.Invoke(this);
    }
}
