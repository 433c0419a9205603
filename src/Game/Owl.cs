/*
 * A colored board item that can be super, flare, be selected, targeted, hinted and moved, and can
 * jump between cells. Initialization sets the color and super type from OwlData and always plays
 * the jump-in animation, which ends with a flare; the jump sound plays only for runtime creation.
 * Jump fades the owl out, moves its transform to the new coordinates while it is hidden, fades it
 * back in and then calls the callback. Damage creates an explosion unless a non-default damage
 * source was set, fires the damaged signal, and collects the owl while its super type is still
 * Simple.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Damage;
using Game.Field.Events;
using Game.Moving;
using Sound;
using Zenject;
using Game.Signals;
using Game.Task;
using UnityEngine;
using DG.Tweening;

namespace Game
{
    public class Owl : BaseItem, IMovable, IColorable, ISelectable, ISuperable, IFlareable, ITargetable, IHintable, IItemProperty
    {
        /// <summary>
        /// One inspector row maps an ItemColor to its sprite name; GetSpriteName takes the first
        /// row whose color matches the current color.
        /// </summary>
        [Serializable]
        private class GraphicsData
        {
            public ItemColor Color;
            public string SpriteName;
        }

        [Inject] 
        private IExplosionsPool _explosionsFactory;

        [SerializeField] 
        private tk2dSprite _sprite;

        [SerializeField] 
        private tk2dSpriteAnimator _inOutAnimator;
        
        private IMoveComponent _moveComponent;
        private IColorComponent _colorComponent;
        private ISelectComponent _selectComponent;
        private IFlareComponent _flareComponent;
        private ITargetComponent _targetComponent;
        private IHintComponent _hintComponent;
        private ISuperComponent _superComponent;

        [SerializeField]
        private List<GraphicsData> _graphicsData = new List<GraphicsData>();

        public Owl()
        {
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
            Initialize(data);

            if (initializationType == ItemInitializationType.AtRuntime)
            {
                SoundPlayer.Play(SoundType.BirdJump);
            }
        }
        
        public override void Damage()
        {
            // Only the default source creates an explosion; any other source set on the base field
            // skips it.
            switch (_damageSource)
            {
                case DamageSource.Default:
                    _explosionsFactory.CreateExplosion(this);
                    break;
                default:
                    break;
            }

            // Resets the source, so a later Damage that has no newly set source goes back to the
            // explosion path.
            _damageSource = DamageSource.Default;

            _itemDamagedSignal.Fire(this, true, 0f);
            
            // Initialize sets Simple, so damage collects the owl unless SetSuperType has changed
            // the type since.
            if (SuperType == SuperType.Simple)
            {
                SoundPlayer.Play(SoundType.BirdCollect);
                _checkTaskSignal.Fire(this, true);
            }
        }

        /// <summary>
        /// Nearby damage only fires the signal with false and 0: no explosion, sound or task check.
        /// </summary>
        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false, 0f);
        }
        
        public void Jump(ItemCoords coords, Action callback)
        {
            StartCoroutine(JumpCoroutine(coords, callback));
        }

        public void Move(MoveInfo moveInfo)
        {
            _moveComponent.Move(moveInfo);
        }

        public bool CanMakeCombination => _colorComponent.CanMakeCombination;
        public bool CanBeDestroyedInCombination => _colorComponent.CanBeDestroyedInCombination;
        public ItemColor Color => _colorComponent.Color;

        /// <summary>
        /// Every color change redraws, so the sprite and the super component's graphics follow the
        /// new color.
        /// </summary>
        public void SetColor(ItemColor color)
        {
            _colorComponent.SetColor(color);
            RefreshGraphics();
        }
        
        public void Select(bool value)
        {
            _selectComponent.Select(value);
        }
        
        public SuperType SuperType => _superComponent.SuperType;

        public void SetSuperType(SuperType superType, SuperTypeSetReason setReason)
        {
            _superComponent.SetSuperType(superType, setReason);
        }

        public void AnimateSuperLongExplosion()
        {
            _superComponent.AnimateSuperLongExplosion();
        }

        public void AnimateTwoSuperLongCombination(BaseItem secondItem)
        {
            _superComponent.AnimateTwoSuperLongCombination(secondItem);
        }

        public void Flare()
        {
            _flareComponent.Flare();
        }
        
        public void StartHint()
        {
            _hintComponent.StartHint();
        }

        public void StopHint()
        {
            _hintComponent.StopHint();
        }
        
        private IEnumerator JumpCoroutine(ItemCoords coords, Action callback)
        {
            SoundPlayer.Play(SoundType.BirdJump);
            yield return StartCoroutine(JumpOut());
            
            // Runs after the 0.75 second wait in JumpOut, by which time the 0.4 second fade to
            // zero alpha has finished, so the move happens out of sight.
            _transform.localPosition = _positionHelper.GetLocalPosition(coords, ItemType);

            yield return StartCoroutine(JumpIn());
            
            // Called only after JumpIn has finished, including its closing flare.
            callback();
        }
        
        private IEnumerator JumpOut()
        {
            _inOutAnimator.gameObject.SetActive(true);
            _inOutAnimator.Stop();
            _inOutAnimator.Play("OwlOut");
            
            DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0, 0.4f).SetEase(Ease.InOutCubic);
            
            yield return new WaitForSeconds(0.75f);
        }

        private IEnumerator JumpIn()
        {
            _inOutAnimator.gameObject.SetActive(true);
            _inOutAnimator.Stop();
            _inOutAnimator.Play("OwlIn");
            
            // Forces alpha to zero first, so the fade always starts from invisible, even when no
            // JumpOut ran before it.
            _sprite.color = new Color(1f, 1f, 1f, 0f);
            DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 1, 0.4f).SetEase(Ease.InOutCubic);
            
            yield return new WaitForSeconds(0.75f);
            
            // Hides the in-out animator again after 0.75 seconds; JumpOut leaves it active until
            // this point.
            _inOutAnimator.gameObject.SetActive(false);
            Flare();
        }
        
        private void Initialize(BaseItemData data)
        {
            OwlData tilesData = data as OwlData;
            // SetColor redraws for the new color, and the RefreshGraphics below runs again after
            // the super type is set to Simple.
            SetColor(tilesData.Color);
            SetSuperType(SuperType.Simple, SuperTypeSetReason.Initialize);
            RefreshGraphics();
            
            // Every initialization, including at level load, plays the jump-in and the flare; only
            // the sound depends on the initialization type.
            StartCoroutine(JumpIn());
        }

        private void RefreshGraphics()
        {
            _sprite.SetSprite(GetSpriteName(Color));
            _superComponent.RefreshGraphics();
        }
        
        protected override void InitializeComponents()
        {
            base.InitializeComponents();
            
            _moveComponent = GetComponent<DefaultMoveComponent>();
            _moveComponent.Initialize();
            _colorComponent = GetComponent<DefaultColorComponent>();
            
            _selectComponent = GetComponent<DefaultSelectComponent>();
            _selectComponent.Initialize();
            
            _flareComponent = GetComponent<ColoredFlareComponent>();
            _flareComponent.Initialize();
            
            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();
            
            _hintComponent = GetComponent<DefaultHintComponent>();

            _superComponent = GetComponent<DefaultSuperComponent>();
            _superComponent.Initialize();

            // Uses the same integer keys as Medallion and Rune for the shared interfaces, plus 1
            // for IColorable, 5 for ISuperable and 7 for IFlareable.
            _properties = new Dictionary<int, IItemProperty>
            {
                {0, this.gameObject.GetInterface<IMovable>()},
                {1, this.gameObject.GetInterface<IColorable>()},
                {3, this.gameObject.GetInterface<ISelectable>()},
                {5, this.gameObject.GetInterface<ISuperable>()},
                {7, this.gameObject.GetInterface<IFlareable>()},
                {4, this.gameObject.GetInterface<ITargetable>()},
                {8, this.gameObject.GetInterface<IHintable>()},
            };
        }
        
        private string GetSpriteName(ItemColor color)
        {
            return _graphicsData.FirstOrDefault(c => c.Color == color).SpriteName;
        }
    }
}
