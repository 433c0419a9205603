/*
 * Plays the charged explosion animation and passes itself to the callback after 0.4 seconds. The
 * wait is fixed and does not depend on when the animation actually ends.
 */
namespace Mitaro.TreasureHunters.Game {
    using System;
    using System.Collections;
    using UnityEngine;
    using Zenject;
    public class SquareExplosion : MonoBehaviour {
        [SerializeField]
        private tk2dSpriteAnimator _animator;

        public void Play(Action<SquareExplosion> callback) {
            StartCoroutine(PlayCoroutine(callback));
        }

        private IEnumerator PlayCoroutine(Action<SquareExplosion> callback) {
            _animator.Play("ChargedExplode");
            yield return new WaitForSeconds(0.4f);
            callback(this);
        }
    }
}
