/*
 * Shows an item's super type. For None it shows the plain graphics; otherwise it shows an effect
 * object plus either a color-specific animation or a color-specific sprite, chosen from lists set
 * in the inspector. Initialize must run before SetSuperType or RefreshGraphics, because they read
 * the owning item, its color component and the change animator's callback. A change made for any
 * reason other than generation also plays a change animation and a sound. The component also runs
 * the rotate-and-scale explosion, either alone or after two items move to their midpoint.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class DefaultSuperComponent : MonoBehaviour, ISuperComponent
{
    [SerializeField] private List<AnimationData> _animationsData = new List<AnimationData>();

    [SerializeField] private List<GraphicsData> _graphicsData = new List<GraphicsData>();

    [SerializeField] private GameObject _itemGraphics;

    [SerializeField] private tk2dSpriteAnimator _animator;

    [SerializeField] private tk2dSprite _sprite;

    [SerializeField] private tk2dSpriteAnimator _changingSuperTypeAnimator;

    private IColorComponent _colorComponent;
    private BaseItem _item;
    private SuperType _superType;

    public SuperType SuperType
    {
        get { return _superType; }
    }

    public void SetSuperType(SuperType superType, SuperTypeSetReason setReason)
    {
        // Items created already super skip the change animation, the sound and the task check.
        if (setReason != SuperTypeSetReason.Generation)
        {
            PlayChangingSuperTypeAnimation();
            SoundController.Play(SoundType.SuperTypeCreated);
            // A task check is published only when an item first becomes super, not when one super
            // type replaces another.
            if (_superType == SuperType.None && superType != SuperType.None)
            {
                EventPublisher.Publish(new Events.GameEvents.CheckTask(_item, true));
            }
        }

        // The type is stored before refreshing because RefreshGraphics reads SuperType.
        _superType = superType;
        RefreshGraphics();
    }

    public void Initialize()
    {
        _item = GetComponent<BaseItem>();
        _colorComponent = gameObject.GetInterface<IColorComponent>();
        _changingSuperTypeAnimator.AnimationCompleted = OnChangingSuperTypeAnimationComplete;
    }

    public void RefreshGraphics()
    {
        // Everything is hidden first, so only the layer for the current type ends up visible.
        _animator.gameObject.SetActive(false);
        _itemGraphics.gameObject.SetActive(false);
        _sprite.gameObject.SetActive(false);
        foreach (AnimationData data in _animationsData)
        {
            if (data.EffectObject != null)
            {
                data.EffectObject.SetActive(false);
            }
        }

        if (SuperType == SuperType.None)
        {
            _itemGraphics.gameObject.SetActive(true);
        }
        else
        {
            // An entry is expected for each super type other than None, since its EffectObject is
            // read right away.
            AnimationData animationData =
				_animationsData.FirstOrDefault(c => c.SuperType == SuperType);

            if (animationData.EffectObject != null)
            {
                animationData.EffectObject.SetActive(true);
            }

            // IsAnimator picks exactly one of the sprite and the animator.
            _sprite.gameObject.SetActive(!animationData.IsAnimator);
            _animator.gameObject.SetActive(animationData.IsAnimator);
            if (animationData.IsAnimator)
            {
                AnimationData.ColorData data = animationData.GetAnimation(_colorComponent.Color);
                // When no animation is listed for the color, the animator stays shown with
                // whatever it played before.
                if (data != null)
                {
                    _animator.Play(data.AnimationName);
                }
            }
            else
            {
                // GetSpriteName expects a GraphicsData entry for the color.
                string name = GetSpriteName(_colorComponent.Color);
                _sprite.SetSprite(name);
            }
        }
    }

    public void AnimateSuperLongExplosion()
    {
        // The animator sits at z -80 during the explosion; OnSuperLongRotateFinished puts it back
        // at -1.
        _animator.transform.localPosition = _animator.transform.localPosition.SetZ(-80);
        _animator.Play("ColorBombDestroy");
        // FastBeyond360 makes a turn to 360 a full turn rather than no rotation. The 0.5 s turn
        // outlasts the 0.4 s scale, so the reset in its callback comes after both.
        _animator.transform.DORotate(new Vector3(0, 0, 360), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.InOutCubic).
            OnComplete(OnSuperLongRotateFinished);
        _animator.transform.DOScale(1.1f, 0.4f).SetEase(Ease.InOutCubic);
    }

    public void AnimateTwoSuperLongCombination(BaseItem secondItem)
    {
        // The midpoint of the two items; for example, positions (0,0,0) and (2,4,0) give (1,2,0).
        Vector3 centerPosition = (_item.transform.position + (secondItem.transform.position - _item.transform.position) / 2);
        // The explosion starts only after this 0.4 s move ends.
        _item.transform.DOMove(centerPosition, 0.4f).SetEase(Ease.InOutCirc).OnComplete(AnimateSuperLongExplosion);
    }

    private void OnSuperLongRotateFinished()
    {
        // Undoes the rotation, scale and z change made by AnimateSuperLongExplosion.
        _animator.transform.localRotation = Quaternion.identity;
        _animator.transform.localScale = Vector3.one;
        _animator.transform.localPosition = _animator.transform.localPosition.SetZ(-1);
    }

    #region EventHandlers

    private void PlayChangingSuperTypeAnimation()
    {
        _changingSuperTypeAnimator.gameObject.SetActive(true);
        _changingSuperTypeAnimator.Play("ChangeSuperTile");
    }

    /// <summary>
    /// Hides the change animator when its clip ends; this callback is attached in Initialize.
    /// </summary>
    private void OnChangingSuperTypeAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        _changingSuperTypeAnimator.gameObject.SetActive(false);
    }
    #endregion

    private string GetSpriteName(ItemColor color)
    {
        // FirstOrDefault gives null for an unlisted color, so each color in use needs an entry.
        return _graphicsData.FirstOrDefault(c => c.Color == color).SpriteName;
    }

    [System.Serializable]
    private class GraphicsData
    {
        public ItemColor Color;
        public string SpriteName;
    }

    [System.Serializable]
    public class AnimationData
    {
        public List<ColorData> Animation = new List<ColorData>();
        public SuperType SuperType;
        public GameObject EffectObject;
        public bool IsAnimator;

        [System.Serializable]
        public class ColorData
        {
            public ItemColor Color;
            public string AnimationName;
        }

        /// <summary>
        /// Returns null when no entry matches the color.
        /// </summary>
        public ColorData GetAnimation(ItemColor color)
        {
            return Animation.FirstOrDefault(c => c.Color == color);
        }
    }
}
