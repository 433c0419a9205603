/*
 * Shows a floating +N popup, one sprite per digit. It scales in, rises, then fades out, and hands
 * itself back through the callback 0.6 seconds after it starts.
 */
using DG.Tweening;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class ScoreDigits : MonoBehaviour
{
    [SerializeField] private int _oneDigitOffset;
    [SerializeField] private Transform _content;
    [SerializeField] private List<tk2dSprite> _digits = new List<tk2dSprite>();
    [SerializeField] private tk2dSprite _plus;

    private Action<ScoreDigits> _callback;

    public void SetDataAndAnimate(int points, Action<ScoreDigits> callback)
    {
        _callback = callback;
        _digits.ForEach(c => c.color = new Color(1, 1, 1, 1));
        _plus.color = new Color(1, 1, 1, 1);
        int i = 0;
        char[] num = points.ToString().ToCharArray();
        foreach (char digit in num)
        {
            _digits[i].gameObject.SetActive(true);
            // Each digit sprite is selected by the digit character as its sprite name.
            _digits[i].SetSprite(digit.ToString());
            i++;
        }

        for (int j = i; j < _digits.Count; j++)
        {
            _digits[j].gameObject.SetActive(false);
        }

        // The content is shifted by the number of visible digits. Example: 150 uses three digits
        // and shifts by twice _oneDigitOffset.
        _content.transform.localPosition = new Vector3((i - 1) * _oneDigitOffset, 0, 0);
        StartCoroutine(AnimationCoroutine());
    }

    private IEnumerator AnimationCoroutine()
    {
        _content.transform.localScale = Vector3.zero;
        _content.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack);
        _content.transform.DOLocalMoveY(25, 0.6f).SetEase(Ease.OutCubic);
        // The fade starts at 0.4 seconds and lasts 0.2 seconds, so the popup is invisible when the
        // callback fires.
        yield return new WaitForSeconds(0.4f);
        DOTween.ToAlpha(() => _plus.color, x => { _plus.color = x; }, 0, 0.2f).SetEase(Ease.InOutCubic);
        _digits.ForEach(c => {
            DOTween.ToAlpha(() => c.color, x => { c.color = x; }, 0, 0.2f).SetEase(Ease.InOutCubic);
        });
        yield return new WaitForSeconds(0.2f);
        _callback.Invoke(this);
    }
}
