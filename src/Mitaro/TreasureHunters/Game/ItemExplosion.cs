/*
 * Pooled explosion effect: Initialize sets the tk2d animator's completion callback, so once
 * Animate has played a clip to its end, the instance returns itself to the injected explosions
 * pool.
 */
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game
{
	public class ItemExplosion : MonoBehaviour
	{
		[Inject]
		private IExplosionsPool _explosionsFactory;
		
		[SerializeField]
		private tk2dSpriteAnimator _animator;
		
		public void Initialize()
		{
			_animator.AnimationCompleted = OnAnimationCompleted;
		}

		public void Animate(string animation)
		{
			_animator.Play(animation);
		}
		
		private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
		{
			_explosionsFactory.ReleaseExplosion(this);
		}
	}
}
