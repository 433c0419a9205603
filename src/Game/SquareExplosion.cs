/*
 * Explosion effect that plays its ChargedExplode clip, waits 0.4 seconds, then passes itself to
 * the callback, which returns it to the pool.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Game
{
	public class SquareExplosion : MonoBehaviour
	{
		#region Inspector Variables

		[SerializeField] private tk2dSpriteAnimator _animator;

		#endregion


		public void Play(Action<SquareExplosion> callback)
		{
			StartCoroutine(PlayCoroutine(callback));
		}

		private IEnumerator PlayCoroutine(Action<SquareExplosion> callback)
		{
			_animator.Play("ChargedExplode");

			yield return new WaitForSeconds(0.4f);

			callback(this);
		}
	}
}
