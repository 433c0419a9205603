/*
 * Plays the one-shot "Rustle" animation on a randomly picked wrapper, waits a random 1 to 3
 * seconds, and repeats for as long as the coroutine runs.
 */
using System.Collections;
using UnityEngine;
using Utils;
using Utils.Extensions.Coroutines;

namespace BackgroundAnimations
{
    public class BackgroundAnimator : MonoBeh
    {
        [SerializeField] private SkeletonAnimationWrapper[] _animators;

        private void Start()
        {
            CoAnimate().Execute(this);
        }

        private IEnumerator CoAnimate()
        {
            while (true)
            {
                // The integer Range excludes its upper bound, so any index from 0 to Length - 1
                // can be picked.
                _animators[Random.Range(0, _animators.Length)].Play("Rustle", false);
                yield return new WaitForSeconds(Random.Range(1f, 3f));
            }
        }
    }
}
