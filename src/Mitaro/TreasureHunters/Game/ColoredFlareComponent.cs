/*
 * Plays a short flare animation chosen by the item's colour. Initialize must run first to find the
 * colour component and hook clip completion. Flare does nothing for colours missing from
 * _availableColors. When the clip ends, or when this component is disabled, the animator object is
 * hidden again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class ColoredFlareComponent : MonoBehaviour, IFlareComponent
    {
        [SerializeField] private tk2dSpriteAnimator _animator;

        [SerializeField] private List<ColorAnimationData> _colorAnimationsData = new List<ColorAnimationData>();
        [SerializeField] private List<ItemColor> _availableColors = new List<ItemColor>();
        private IColorComponent _colorComponent;

        private bool _isFlare;
        
        public void Flare()
        {
            // Returns early when there is no colour component or the current colour is not listed
            // as available.
            if (_isFlare || _colorComponent == null || !_availableColors.Contains(_colorComponent.Color))
            {
                return;
            }
            
            _isFlare = false;
            _animator.gameObject.SetActive(true);

            var animation = GetColoredAnimationName();
            // Stop before Play restarts the clip from its first frame even if it is already
            // running.
            _animator.Stop();
            _animator.Play(animation);
        }

        public void Initialize()
        {
            _colorComponent = gameObject.GetInterface<IColorComponent>();
            _animator.AnimationCompleted = OnAnimationCompleted;
        }

        private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            OnDisable();
        }

        private string GetColoredAnimationName()
        {
            // Takes the first entry whose Color matches, so every colour in _availableColors needs
            // an entry here.
            return _colorAnimationsData.FirstOrDefault(c => c.Color == _colorComponent.Color).AnimationName;
        }
        
        /// <summary>
        /// Unity also calls OnDisable when this component or its object is disabled, so the flare
        /// object is hidden in that case too.
        /// </summary>
        private void OnDisable()
        {
            _isFlare = false;
            _animator.gameObject.SetActive(false);
        }
        
        [System.Serializable]
        private class ColorAnimationData
        {
            public ItemColor Color;
            public string AnimationName;
        }
    }
}
