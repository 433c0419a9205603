/*
 * Animates one flying windrose with DOTween. Move scales it from 0.9 down to 0.8 while moving it
 * linearly to a local target, and fades every sprite to transparent over the last 0.2 s. On
 * arrival it runs the optional callback, shows the paired explosion at its position and hides
 * itself.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.MovesToScore
{
    public class MovesToScoreWindrose : MonoBehaviour
    {
        [SerializeField] 
        private List<tk2dSprite> _sprites = new List<tk2dSprite>();

        private Action _callback;
        private GameObject _explosion;

        public void Move(Vector3 targetPosition, Action callback, GameObject explosion)
        {
            _callback = callback;
            _explosion = explosion;
            var transform = GetComponent<Transform>();
            transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            float distance = Vector3.Distance(transform.position, targetPosition);
            // Speed is fixed at 0.001 s per unit of distance, so 300 units take 0.3 s.
            float duration = distance * 0.001f;
            transform.DOLocalMove(targetPosition, duration).SetEase(Ease.Linear).OnComplete(OnMoveFinished);
            transform.DOScale(0.8f, duration).SetEase(Ease.Linear);
            _sprites.ForEach(c => DOTween.ToAlpha(() => c.color, x => c.color = x, 0, 0.2f)
                .SetEase(Ease.InOutCubic).SetDelay(duration - 0.2f));
        }

        private void OnMoveFinished()
        {
            if (_callback != null) _callback();
            _explosion.transform.position = transform.position;
            _explosion.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}
