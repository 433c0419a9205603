/*
 * Serializable description of a named window animation. It holds an ordered list of elements, and
 * each element scales in over its duration with its own ease, after its pause is added to a
 * running delay.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Mitaro.TreasureHunters.Windows
{
  [Serializable]
  public class AnimationData
  {
    public String AnimationName;
    public List<ElementAnimationData> Elements;

    public AnimationData(String animationName)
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
}
