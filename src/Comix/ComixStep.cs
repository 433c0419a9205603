/*
 * One comic panel driven by a Spine skeleton. It stays hidden until played, then shows itself,
 * plays its animation named "animation" once, and hides again after that animation's duration.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;
using Utils;

namespace Comix
{
    public class ComixStep : MonoBeh
    {
        [SerializeField] private SkeletonAnimation _animator;
        
        public void Initialize()
        {
            _animator.gameObject.SetActive(false);
        }

        public IEnumerator CoPlay()
        {
            _animator.gameObject.SetActive(true);
            var clipLength = _animator.skeleton.data.FindAnimation("animation").Duration;
            _animator.state.SetAnimation(0, "animation", false);
            yield return new WaitForSeconds(clipLength);
            _animator.gameObject.SetActive(false);
        }
    }
}
