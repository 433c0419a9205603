/*
 * Plays named pop-in animations. Every active element of the chosen animation is first set to zero
 * scale, then each grows back to full size with DOTween, staggered by a running delay. An unknown
 * name does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Mitaro.TreasureHunters.Windows
{
  public class WindowAnimator : MonoBehaviour
  {
    public List<AnimationData> Animations = new List<AnimationData>();

    public void Play(string animationName)
    {
      var animationData = Animations.FirstOrDefault(a => a.AnimationName == animationName);
      if (animationData == null)
      {
        return;
      }
      ResetScale(animationData);
      float pause = 0;
      foreach (var element in animationData.Elements)
      {
        if (element.Transform.gameObject.IsActive())
        {
          // Each pause adds to the running delay. Pauses of 0.1, 0.1 and 0.2 give delays of 0.1,
          // 0.2 and 0.4, and inactive elements are skipped without adding delay.
          element.Transform.DOScale(1, element.Duration).SetEase(element.Ease).SetDelay(pause += element.Pause);
        }
      }
    }

    private void ResetScale(AnimationData animationData)
    {
      foreach (var element in animationData.Elements)
      {
        if (element.Transform.gameObject.IsActive())
        {
          // Z stays at 1 while x and y start from zero; DOScale then brings all three axes to 1.
          element.Transform.localScale = new Vector3(0, 0, 1);
        }
      }
    }
  }
}
