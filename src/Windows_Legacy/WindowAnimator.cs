/*
 * Plays named pop-in animations. Each active element of the named AnimationData is reset to zero
 * X/Y scale and then tweened with DOTween back to scale 1, each start delayed by the running sum
 * of the pauses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Windows_Legacy.Utils.Extensions;

namespace Windows_Legacy
{
  [Serializable]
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

  [Serializable]
  public class ElementAnimationData
  {
    public Transform Transform;
    public float Duration = 0.2f;
    public float Pause = 0.1f;
    public Ease Ease = Ease.OutBack;
  }

  public class WindowAnimator : MonoBehaviour
  {
    public List<AnimationData> Animations = new List<AnimationData>();

    public void Play(string animationName)
    {
      AnimationData animationData = Animations.FirstOrDefault(a => a.AnimationName == animationName);
      // An unknown animation name does nothing.
      if (animationData == null)
        return;

      ResetScale(animationData);
      
      float pause = 0f;
      foreach (var elementAnimationData in animationData.Elements)
      {
        if (elementAnimationData.Transform.gameObject.IsActive())
        {
          // The pause is added before use, so pauses of 0.1, 0.1 and 0.2 start the tweens at 0.1,
          // 0.2 and 0.4; inactive elements add no delay.
          elementAnimationData.Transform.DOScale(1f, elementAnimationData.Duration).SetEase(elementAnimationData.Ease).SetDelay(pause += elementAnimationData.Pause);
        }
      }
    }
    
    private void ResetScale(AnimationData animationData)
    {
      foreach (var elementAnimationData in animationData.Elements)
      {
        if (elementAnimationData.Transform.gameObject.IsActive())
        {
          // Z stays 1, and DOScale(1f) later tweens all axes to 1.
          elementAnimationData.Transform.localScale = new Vector3(0f ,0f ,1f);
        }
      }
    }
  }
}
