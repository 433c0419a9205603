/*
 * ColoredFlareComponent plays a flare clip chosen by the item's current color, taken from a
 * sibling color component that Initialize looks up. Flare does nothing for colors outside the
 * inspector's available list. The animator's GameObject is shown to play the clip and hidden again
 * when the clip completes or when this component is disabled.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game
{
    public class ColoredFlareComponent : MonoBehaviour, IFlareComponent
    {
        private IColorComponent _colorComponent;
        private bool _isFlare;

        [SerializeField] private tk2dSpriteAnimator _animator;
        [SerializeField] private List<ColorAnimationData> _colorAnimationsData = new List<ColorAnimationData>();

        /// <summary>
        /// Only colors in this list can flare, so an empty list means Flare never plays.
        /// </summary>
        [SerializeField] private List<ItemColor> _availableColors = new List<ItemColor>();

        public void Flare()
        {
            // Exits when a flare is marked running, when Initialize has not found a color
            // component, or when the color is not in the available list.
            if (_isFlare || _colorComponent == null || !_availableColors.Contains(_colorComponent.Color))
            {
                return;
            }

            _isFlare = false;
            _animator.gameObject.SetActive(true);
            // Looks up the clip by color. Stop before Play restarts the clip from the beginning if
            // it was already playing.
            var animationName = GetColoredAnimationName();
            _animator.Stop();
            _animator.Play(animationName);
        }

        public void Initialize()
        {
            _colorComponent = gameObject.GetInterface<IColorComponent>();
            _animator.AnimationCompleted = OnAnimationCompleted;
        }


        #region private methods

        /// <summary>
        /// Clip completion goes through the same hide step as disabling the component.
        /// </summary>
        private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            OnDisable();
        }

        private string GetColoredAnimationName()
        {
            // Uses the first table entry whose color matches the current color.
            return _colorAnimationsData.FirstOrDefault(c => c.Color == _colorComponent.Color)
                .AnimationName;
        }

        /// <summary>
        /// As a Unity message, this also runs when the component is disabled, hiding the flare
        /// object.
        /// </summary>
        private void OnDisable()
        {
            _isFlare = false;
            _animator.gameObject.SetActive(false);
        }

        #endregion

        [System.Serializable]
        private class ColorAnimationData
        {
            public ItemColor Color;
            public string AnimationName;
        }
    }
}
