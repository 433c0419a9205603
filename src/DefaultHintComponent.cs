/*
 * Bobs the content transform to hint at an item. StartHint runs a looping coroutine of tweens
 * until StopHint clears the flag, stops the coroutine and tween, and snaps the content back to its
 * local origin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DefaultHintComponent : MonoBehaviour, IHintComponent
{
    [SerializeField] private Transform _content;

    private bool _isHinting;

    private Tweener _hintTweener;
    private Coroutine _hintCoroutine;

    #region Public Methods

    public void StartHint()
    {
        if (_isHinting)
        {
            return;
        }

        _hintCoroutine = StartCoroutine(AnimateHintCoroutine());
    }

    public void StopHint()
    {
        _isHinting = false;

        if (_hintCoroutine != null)
        {
            StopCoroutine(_hintCoroutine);
        }

        if (_hintTweener != null)
        {
            _hintTweener.Kill();
        }

        _content.transform.localPosition = Vector3.zero;
    }

    #endregion

    #region Non-public Methods

    private IEnumerator AnimateHintCoroutine()
    {
        // Set inside the coroutine, which Unity runs up to its first yield within StartCoroutine,
        // so an immediate second StartHint is ignored.
        _isHinting = true;

        while (_isHinting)
        {
            // Each cycle rises 10 units in 0.2 s, drops back with a bounce and pauses, repeating
            // every 1.9 s.
            _hintTweener = _content.DOLocalMove(Vector3.zero.AddY(10.0f), 0.2f);
            yield return new WaitForSeconds(0.2f);
            _hintTweener = _content.DOLocalMove(Vector3.zero, 0.2f).SetEase(Ease.OutBounce);
            yield return new WaitForSeconds(1.7f);
        }
    }

    #endregion
}
