/*
 * Turns an item into a special piece and draws it. SetSuperType records the type and, unless the
 * item was spawned from a model, plays the change effect and sound. RefreshGraphics then shows
 * either the ordinary graphics or a sprite or animation for the type and the item's colour. The
 * explosion methods run the rotate-and-scale effect, which resets itself when the rotation ends.
 * Initialize must run before any of these.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Sound;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class DefaultSuperComponent : MonoBehaviour, ISuperComponent
    {
        private IColorComponent _colorComponent;
        private BaseItem _item;
        [SerializeField] private GameObject _itemGraphics;
        [SerializeField] private tk2dSpriteAnimator _animator;
        [SerializeField] private tk2dSprite _sprite;
        [SerializeField] private tk2dSpriteAnimator _changingSuperTypeAnimator;
        [SerializeField] private List<AnimationData> _animationsData = new List<AnimationData>();
        [SerializeField] private List<GraphicsData> _graphicsData = new List<GraphicsData>();
        
        private SuperType _superType;

        public SuperType SuperType => _superType;

        /// <summary>
        /// Describes how one super type is drawn: an optional effect object, and either a sprite or
        /// an animator with one clip per colour.
        /// </summary>
        [System.Serializable]
        public class AnimationData
        {
            public SuperType SuperType;
            public GameObject EffectObject;
            public bool IsAnimator;
            public List<ColorData> Animation = new List<ColorData>();

            public ColorData GetAnimation(ItemColor color)
            {
                return Animation.FirstOrDefault(c => c.Color == color);
            }

            [System.Serializable]
            public class ColorData
            {
                public ItemColor Color;
                public string AnimationName;
            }
        }

        [System.Serializable]
        class GraphicsData
        {
            public ItemColor Color;
            public string SpriteName;
        }

        /// <summary>
        /// The reason decides whether the change is announced. Spawning from a model sets the type
        /// and graphics silently. Any other reason plays the change animation and a sound, which is
        /// BombSnowflakeReady for SuperLong and BombReady for everything else.
        /// </summary>
        public void SetSuperType(SuperType superType, SuperTypeSetReason setReason)
        {
            if (setReason != SuperTypeSetReason.SpawnedFromModel)
            {
                PlayChangingSuperTypeAnimation();

                if (superType == SuperType.SuperLong)
                {
                    SoundController.Play(SoundType.BombSnowflakeReady);
                }
                else
                {
                    SoundController.Play(SoundType.BombReady);
                }

                // CheckTaskEvent is published only when a default item first becomes special. A
                // change between two special types does not publish it.
                if (_superType == SuperType.Default && superType != SuperType.Default)
                {
                    EventPublisher.Publish(new CheckTaskEvent(_item, true));
                } 
            }

            // The old type must be read above before it is overwritten here.
            _superType = superType;
            RefreshGraphics();
        }
        
        public void Initialize()
        {
            _item = GetComponent<BaseItem>();
            _colorComponent = gameObject.GetInterface<IColorComponent>();

            _changingSuperTypeAnimator.AnimationCompleted = OnChangingSuperTypeAnimationComplete;
        }

        /// <summary>
        /// Everything is hidden first so that the graphics from a previous type never stay on
        /// screen. Then exactly one of item graphics, sprite or animator is shown.
        /// </summary>
        public void RefreshGraphics()
        {
            _animator.gameObject.SetActive(false);
            _itemGraphics.gameObject.SetActive(false);
            _sprite.gameObject.SetActive(false);
            _animationsData.ForEach(c =>
            {
                if (c.EffectObject != null)
                {
                    c.EffectObject.SetActive(false);
                }
            });

            if (SuperType == SuperType.Default)
            {
                _itemGraphics.gameObject.SetActive(true);
            }
            else
            {
                // Takes the first entry for this type. Each non-default type therefore needs an
                // entry in _animationsData.
                var animationData = _animationsData.FirstOrDefault(c => c.SuperType == SuperType);
                if (animationData.EffectObject != null)
                {
                    animationData.EffectObject.SetActive(true);
                }
                
                _sprite.gameObject.SetActive(!animationData.IsAnimator);
                _animator.gameObject.SetActive(animationData.IsAnimator);

                if (animationData.IsAnimator)
                {
                    // When no clip matches the colour, the animator is left visible without
                    // starting a new clip.
                    var animation = animationData.GetAnimation(_colorComponent.Color);
                    if (animation != null)
                    {
                        _animator.Play(animation.AnimationName);
                    }
                }
                else
                {
                    var spriteName = GetSpriteName(_colorComponent.Color);
                    _sprite.SetSprite(spriteName);    
                }
            }
        }

        /// <summary>
        /// Effect when a SuperLong piece goes off. The animator is moved forward to z -80, plays
        /// "ColorBombDestroy", spins a full turn in 0.5 seconds and scales to 1.1 in 0.4 seconds.
        /// </summary>
        public void AnimateSuperLongExplosion()
        {
            SoundController.Play(SoundType.BombSnowflakeExplosion);
            _animator.transform.localPosition = _animator.transform.localPosition.SetZ(-80f);
            _animator.Play("ColorBombDestroy");
            _animator.transform.DORotate(new Vector3(0, 0, 360), 0.5f, RotateMode.FastBeyond360)
                .SetEase(Ease.InOutCubic)
                .OnComplete(OnSuperLongRotateFinished);
            _animator.transform.DOScale(1.1f, 0.4f)
                .SetEase(Ease.InOutCubic);
        }

        public void AnimateTwoSuperLongCombination(BaseItem secondItem)
        {
            // Midpoint of the two items. For example, items at (0, 0) and (70, 0) give (35, 0).
            // This item slides there in 0.4 seconds and then explodes.
            var desiredPosition = _item.transform.position + (secondItem.transform.position - _item.transform.position) / 2f;
            _item.transform.DOMove(desiredPosition, 0.4f)
                .SetEase(Ease.InOutCirc)
                .OnComplete(AnimateSuperLongExplosion);
        }
        
        /// <summary>
        /// Runs when the spin ends and restores rotation, scale and depth (z -1), so the animator
        /// can be reused.
        /// </summary>
        private void OnSuperLongRotateFinished()
        {
            _animator.transform.localRotation = Quaternion.identity;
            _animator.transform.localScale = Vector3.one;
            _animator.transform.localPosition = _animator.transform.localPosition.SetZ(-1f);
        }

        private void PlayChangingSuperTypeAnimation()
        {
            _changingSuperTypeAnimator.gameObject.SetActive(true);
            _changingSuperTypeAnimator.Play("ChangeSuperTile");
        }

        private void OnChangingSuperTypeAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            _changingSuperTypeAnimator.gameObject.SetActive(false);
        }

        /// <summary>
        /// Takes the first sprite entry for the colour, so each colour drawn as a sprite needs an
        /// entry in _graphicsData.
        /// </summary>
        private string GetSpriteName(ItemColor color)
        {
            return _graphicsData.FirstOrDefault(c => c.Color == color).SpriteName;
        }
    }
}
