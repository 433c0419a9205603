/*
 * Flies a windrose to a local target at a speed set by distance, shrinking it from 0.9 to 0.8 on
 * the way. Its sprites fade out over the last 0.2 s of the flight. On arrival it shows its
 * explosion where it landed and deactivates itself.
 */
using System;
using DG.Tweening;
using UnityEngine;

using System.Collections.Generic;

namespace Game.MovesToScore {
    public class MovesToScoreWindrose : MonoBehaviour {
        [SerializeField] private List<tk2dSprite> _sprites = new List<tk2dSprite>(); 
        private Action _callback;
        private GameObject _explosion;
    
        public void Move(Vector3 targetPosition, Action callback, GameObject explosion) {
            _callback = callback;
            _explosion = explosion;

            var _transform = GetComponent<Transform>();
            _transform.localScale = new Vector3(.9f, .9f, 1f);
            var distance = Vector3.Distance(_transform.position, targetPosition);

            // One unit per millisecond: a distance of 300 gives a 0.3 s flight.
            var duration = distance * 0.001f;
        
            _transform.DOLocalMove(targetPosition, duration, false).SetEase(Ease.Linear).OnComplete(OnMoveFinished);
            _transform.DOScale(.8f, duration).SetEase(Ease.Linear);
            // The fade is delayed to duration minus 0.2, so it ends together with the move.
            _sprites.ForEach(c => DOTween.ToAlpha(() => c.color,x => c.color = x, 0f, .2f).SetDelay(duration - .2f).SetEase(Ease.InOutCubic));
        }

        /// <summary>
        /// The explosion is moved to the landing point before it is shown. The windrose is
        /// deactivated, not destroyed.
        /// </summary>
        private void OnMoveFinished() {
            _callback?.Invoke();
            _explosion.transform.position = transform.position;
            _explosion.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}
