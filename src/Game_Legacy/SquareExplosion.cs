using System;
using System.Collections;
using UnityEngine;

namespace Game_Legacy
{
    /// <summary>
    /// Plays the "ChargedExplode" animation, waits 0.4 s, then passes itself to the callback, which
    /// the cross explosion uses to return it to the pool. The coroutine runs on this component, so
    /// its GameObject must be active when Play is called.
    /// </summary>
    public class SquareExplosion : MonoBehaviour
    {
        [SerializeField] private tk2dSpriteAnimator _animator;
        
        public void Play(Action<SquareExplosion> callback)
        {
            StartCoroutine(PlayCoroutine(callback));
        }

        private IEnumerator PlayCoroutine(Action<SquareExplosion> callback)
        {
            _animator.Play("ChargedExplode");
            yield return new WaitForSeconds(0.4f);
            callback.Invoke(this);
        }
    }
}
