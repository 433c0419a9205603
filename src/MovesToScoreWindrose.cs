/*
 * Flies an effect to a local target at a speed tied to distance, shrinking it as it goes. Its
 * sprites fade during the last 0.2 seconds. On arrival it spawns an explosion and destroys itself.
 */
using DG.Tweening;
using PZ;

using System;
using System.Collections.Generic;

using UnityEngine;

public class MovesToScoreWindrose : MonoBehaviour
{
    [SerializeField] private GameObject _explostionPrefab;
    private Action _callback;

    [SerializeField] private List<tk2dSprite> _sprites = new List<tk2dSprite>();

    public void Move(Vector3 targetPosition, Action callback)
    {
        _callback = callback;

        Transform meTransform = GetComponent<Transform>();
        meTransform.localScale = new Vector3(0.9f, 0.9f, 1);
        float distance = Vector3.Distance(meTransform.position, targetPosition);
        // Example: a distance of 500 gives 0.5 seconds, and the fade then starts at 0.3 seconds.
        float duration = distance * 0.001f;
        meTransform.DOLocalMove(targetPosition, duration).SetEase(Ease.Linear).OnComplete(OnMoveFinished);
        meTransform.DOScale(0.8F, duration).SetEase(Ease.Linear);
        _sprites.ForEach(c => {
            DOTween.ToAlpha(() => c.color, x => { c.color = x; }, 0, 0.2f).SetEase(Ease.InOutCubic).SetDelay(duration - 0.2f);
        });
    }

    private void OnMoveFinished()
    {
        // The callback is optional; MovesToScoreController passes null.
        if (_callback != null)
        {
            _callback.Invoke();
        }
        GameObject.Instantiate(_explostionPrefab, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
