/*
 * Owl field item: a colored item that can also move, be selected, become super, flare, be targeted
 * and be hinted, each capability forwarded to a component on the same GameObject. Initialization
 * applies the OwlData color, forces SuperType.Simple and plays a jump-in animation; owls created
 * at runtime also play the jump sound. Jump relocates the owl by fading out, changing position and
 * fading back in, then invokes the caller's callback. Direct damage may spawn an explosion and
 * publishes the damage event, plus a collect sound and task check while the owl is Simple; nearby
 * damage only publishes the damage event.
 */
using DG.Tweening;
using Mitaro.TreasureHunters.Game.Damage;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Game.Moving;
using Mitaro.TreasureHunters.Sound;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game
{
    public class Owl : BaseItem, IMovable, IColorable, ISelectable, ISuperable, IFlareable, ITargetable, IHintable
    {
        [Inject]
        private IExplosionsPool _explosionsFactory;
        [SerializeField]
        private tk2dSprite _sprite;
        [SerializeField]
        private tk2dSpriteAnimator _inOutAnimator;
        /// <summary>
        /// Maps each ItemColor to a sprite name, and every color an owl can be given must have an
        /// entry here.
        /// </summary>
        [SerializeField]
        private List<GraphicsData> _graphicsData = new List<GraphicsData>();
        private IMoveComponent _moveComponent;
        private IColorComponent _colorComponent;
        private ISelectComponent _selectComponent;
        private IFlareComponent _flareComponent;
        private ITargetComponent _targetComponent;
        private IHintComponent _hintComponent;
        private ISuperComponent _superComponent;

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
            Initialize(data);
            if (initializationType == ItemInitializationType.AtRuntime)
            {
                SoundController.Play(SoundType.BirdJump);
            }
        }

        public override void Damage()
        {
            // Only the Default damage source creates an explosion. The source is then reset to
            // Default, so the next Damage call starts from the default again.
            switch (_damageSource)
            {
                case DamageSource.Default:
                    _explosionsFactory.CreateExplosion(this);
                    break;
            }
            _damageSource = DamageSource.Default;
            EventPublisher.Publish(new ItemDamagedEvent(this, true, 0f));
            // Collection (sound and task check) happens only while the owl is still
            // SuperType.Simple; an owl of any other super type is destroyed without it.
            if (SuperType == SuperType.Simple)
            {
                SoundController.Play(SoundType.BirdCollect);
                EventPublisher.Publish(new CheckTaskEvent(this, true));
            }
        }

        public override void DamageAsNear()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this));
        }

        /// <summary>
        /// Returns immediately. The callback runs only after JumpOut and JumpIn finish, about 1.5 s
        /// later given their two 0.75 s waits.
        /// </summary>
        public void Jump(ItemCoords coords, Action callback)
        {
            StartCoroutine(JumpCoroutine(coords, callback));
        }

        public void Move(MoveInfo moveInfo)
        {
            _moveComponent.Move(moveInfo);
        }

        public bool CanMakeCombination
        {
            get { return _colorComponent.CanMakeCombination; }
        }

        public bool CanBeDestroyedInCombination
        {
            get { return _colorComponent.CanBeDestroyedInCombination; }
        }

        public ItemColor Color
        {
            get { return _colorComponent.Color; }
        }

        /// <summary>
        /// Graphics are refreshed after the color change so the sprite matches the new color.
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

        public SuperType SuperType
        {
            get { return _superComponent.SuperType; }
        }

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
            SoundController.Play(SoundType.BirdJump);
            yield return StartCoroutine(JumpOut());
            // The owl is moved after the 0.4 s fade-out has completed and before the fade-in, so
            // the relocation happens while it is transparent.
            _transform.localPosition = _positionHelper.GetLocalPosition(coords, ItemType);
            yield return StartCoroutine(JumpIn());
            callback();
        }

        private IEnumerator JumpOut()
        {
            _inOutAnimator.gameObject.SetActive(true);
            _inOutAnimator.Stop();
            _inOutAnimator.Play("OwlOut");
            // Alpha fades to 0 over 0.4 s while the "OwlOut" clip plays, and the 0.75 s wait
            // covers both before the jump continues.
            DG.Tweening.DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0f, 0.4f).SetEase(Ease.InOutCubic);
            yield return new WaitForSeconds(0.75f);
        }

        private IEnumerator JumpIn()
        {
            _inOutAnimator.gameObject.SetActive(true);
            _inOutAnimator.Stop();
            _inOutAnimator.Play("OwlIn");
            // Alpha is forced to 0 first, so the 0.4 s fade-in always starts from invisible,
            // including on first initialization.
            _sprite.color = new Color(1f, 1f, 1f, 0f);
            DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 1f, 0.4f).SetEase(Ease.InOutCubic);
            yield return new WaitForSeconds(0.75f);
            // The in/out animator is hidden only once the jump-in has finished, and then Flare
            // plays on the arrived owl.
            _inOutAnimator.gameObject.SetActive(false);
            Flare();
        }

        private void Initialize(BaseItemData data)
        {
            // Expects OwlData and expects InitializeComponents to have assigned the color and
            // super components used below.
            OwlData owlData = data as OwlData;
            SetColor(owlData.Color);
            // Every owl starts as Simple. The extra RefreshGraphics lets the super component
            // redraw for that type, because SetColor's refresh ran before the type was set.
            SetSuperType(Game.SuperType.Simple, SuperTypeSetReason.Initialize);
            RefreshGraphics();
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
            // Ids match Medallion's for the shared interfaces; 1, 5 and 7 hold color, super and
            // flare.
            _properties = new Dictionary<int, IItemProperty>() 
            {
                { 0, gameObject.GetInterface<IMovable>() },
                { 1, gameObject.GetInterface<IColorable>() },
                { 3, gameObject.GetInterface<ISelectable>() },
                { 5, gameObject.GetInterface<ISuperable>() },
                { 7, gameObject.GetInterface<IFlareable>() },
                { 4, gameObject.GetInterface<ITargetable>() },
                { 8, gameObject.GetInterface<IHintable>() }
            };
        }

        private string GetSpriteName(ItemColor color)
        {
            return _graphicsData.FirstOrDefault(c => c.Color == color).SpriteName;
        }

        [Serializable]
        private class GraphicsData
        {
            public ItemColor Color;
            public string SpriteName;
        }
    }
}
