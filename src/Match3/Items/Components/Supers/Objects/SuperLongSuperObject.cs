/*
 * Plays the ColorBombIdle clip whenever the object is enabled, first resetting the animator's
 * rotation, scale and local position so an instance reused after an explosion starts from the idle
 * pose. AnimateExplosion moves the animator to local Z -140, plays ColorBombDestroy, spins one
 * full turn over 0.5 s and grows to 1.1 over 0.4 s.
 */
using DG.Tweening;
using Scenes.Match3.Items.Components.Supers;
using UnityEngine;
using Utils.Extensions;
using Zenject;

namespace Match3.Items.Components.Supers.Objects
{
    public class SuperLongSuperObject : SuperObject
    {
        [SerializeField] private tk2dSpriteAnimator _animator;

        public void AnimateExplosion()
        {
            _animator.transform.localPosition = _animator.transform.localPosition.SetZ(-140);
            _animator.Play("ColorBombDestroy");
            _animator.transform.DORotate(new Vector3(0, 0, 360), 0.5f, RotateMode.FastBeyond360)
                .SetEase(Ease.InOutCubic);
            _animator.transform.DOScale(1.1f, 0.4f)
                .SetEase(Ease.InOutCubic);
        }

        private void OnEnable()
        {
            _animator.transform.localRotation = Quaternion.identity;
            _animator.transform.ToOneScale();
            _animator.transform.ToLocalZero();
            _animator.Play("ColorBombIdle");
        }
    }
}
