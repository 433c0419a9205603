/*
 * Makes a sprite pulse between full and 0.6 alpha while the object is enabled, and can fade it
 * out. OnEnable starts an endless loop, and both OnDisable and Hide stop it.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class SpiritGlowAnimator : MonoBehaviour
{
    [SerializeField]
    private tk2dSprite _sprite = null;

    private Tweener _tweener;

    public void Hide()
    {
        // The current tween is killed and the loop stopped first so that neither competes with the
        // fade to zero.
        if (_tweener != null)
            _tweener.Kill();
        StopAllCoroutines();

        DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0f, 0.3f).SetEase(Ease.Linear);
    }

    private void OnEnable()
    {
        StartCoroutine(GlowCoroutine());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private IEnumerator GlowCoroutine()
    {
        while (true)
        {
            // Each half lasts 0.6 to 0.8 seconds, followed by a pause of 0.1 to 0.2 seconds before
            // the next tween starts.
            var duration = Random.Range(0.6f, 0.8f);
            _tweener = DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0.6f, duration).SetEase(Ease.Linear);
            yield return new WaitForSeconds(duration + Random.Range(0.1f, 0.2f));

            duration = Random.Range(0.6f, 0.8f);
            _tweener = DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 1f, duration).SetEase(Ease.Linear);
            yield return new WaitForSeconds(duration + Random.Range(0.1f, 0.2f));
        }
    }
}
