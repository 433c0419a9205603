/*
 * Plays a sprite animation on request and reports back when it ends. Play stores the callback and
 * starts the animator; the completion handler hooked in Initialize invokes it. A second Play
 * before completion replaces the stored callback.
 */
using System;
using UnityEngine;
using Utils;

namespace Match3.Items.Components.Supers.Objects.ChangingEffects
{
    public class SuperIdChangingEffect : MonoBeh
    {
        [SerializeField] private tk2dSpriteAnimator _animator;

        private Action _callback;

        public void Play(Action callback)
        {
            _callback = callback;
            _animator.Play();
        }

        protected override void Initialize()
        {
            base.Initialize();

            _animator.AnimationCompleted += OnAnimaionCompleted;
        }

        private void OnAnimaionCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip animationClip)
        {
            _callback();
        }
    }
}
