// The rewrite's Spine helper (no file of the project held it), written from its callers: Play(name[, loop]),
// GetDuration(name), SetSkin(name) and the wrapped SkeletonAnimation.
using Spine;
using Spine.Unity;
using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Plays the animations of one Spine skeleton on its first track.
    /// </summary>
    public class SkeletonAnimationWrapper : MonoBehaviour
    {
        [SerializeField] private SkeletonAnimation _skeletonAnimation;

        public SkeletonAnimation SkeletonAnimation
        {
            get { return _skeletonAnimation; }
        }

        public TrackEntry Play(string animationName, bool loop = true)
        {
            return _skeletonAnimation.AnimationState.SetAnimation(0, animationName, loop);
        }

        public float GetDuration(string animationName)
        {
            return _skeletonAnimation.Skeleton.data.FindAnimation(animationName).Duration;
        }

        public void SetSkin(string skinName)
        {
            _skeletonAnimation.Skeleton.SetSkin(skinName);
            _skeletonAnimation.Skeleton.SetToSetupPose();
        }
    }
}
