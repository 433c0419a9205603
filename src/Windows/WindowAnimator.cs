/*
 * Plays named, staggered pop-in animations for a window's elements. Play finds the first
 * AnimationData with the given name and sets each active element's scale to zero. It then tweens
 * each one back to scale 1 with its own duration and ease. An unknown name does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Windows
{
	[System.Serializable]
	public class AnimationData
	{
		public string AnimationName;
		public List<ElementAnimationData> Elements;

		public AnimationData(string animationName)
		{
			AnimationName = animationName;
			Elements = new List<ElementAnimationData>();
		}
	}

	[System.Serializable]
	public class ElementAnimationData
	{
		public Transform Transform;
		public float Duration = 0.2f;
		public float Pause = 0.1f;
		public Ease Ease = DG.Tweening.Ease.OutBack;
	}

	public class WindowAnimator : MonoBehaviour
	{
		public List<AnimationData> Animations = new List<AnimationData>();

		public void Play(string animationName)
		{
			var animationData = Animations.FirstOrDefault(a => a.AnimationName == animationName);
			if (animationData == null)
				return;
			ResetScale(animationData);
			float time = 0;
			foreach (var element in animationData.Elements)
			{
				// The delay only grows over active elements. With pauses of 0.1 each and the
				// second element inactive, the first and third elements start at 0.1 and 0.2.
				if (element.Transform.gameObject.IsActive())
					element.Transform.DOScale(1f, element.Duration).SetEase(element.Ease).SetDelay(time += element.Pause);
			}
		}

		private void ResetScale(AnimationData animationData)
		{
			foreach (var elem in animationData.Elements)
			{
				if (elem.Transform.gameObject.IsActive())
				{
					elem.Transform.localScale = new Vector3(0, 0, 1);
				}
			}
		}
	}
}
