/*
 * Plays the animator's "ChargedExplode" clip and, after 0.4 seconds, passes itself to the
 * callback, for example a pool release. The fixed wait, not the clip's end, decides when the
 * instance is handed back.
 */
using System;
using System.Collections;
using UnityEngine;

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
