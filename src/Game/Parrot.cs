/*
 * A colored, targetable board item that takes hits, can be collected and can jump between cells.
 * Initialization sets its color, which picks both the static sprite and the Spine skeleton data.
 * It also resets the hit count and the collectable flag and shows the sprite; the jump-in
 * animation runs only for runtime creation. Damage only counts hits and fires the damaged signal.
 * Removal goes through Collect, which plays the Spine destroy animation and publishes a release
 * event timed to match it. Jump fades out, moves the transform, fades in and then calls the
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Game.Field.Events;
using Game.Signals;
using Game.Task;
using Sound;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace Game
{
    public class Parrot : BaseItem, ITargetable, IColorable, IItemProperty
    {
        /// <summary>
        /// One inspector row maps an ItemColor to the Spine skeleton data shown while the parrot is
        /// being collected.
        /// </summary>
        [Serializable]
        private class GraphicsData
        {
            public ItemColor Color;
            public SkeletonDataAsset Data;
        }

        [SerializeField] private SkeletonAnimation _skeletonAnimator;
        [SerializeField] private tk2dSprite _sprite;
        [SerializeField] private tk2dSpriteAnimator _inOutAnimator;

        private IColorComponent _colorComponent;
        private ITargetComponent _targetComponent;

        [SerializeField]
        private List<GraphicsData> _graphicsData = new List<GraphicsData>();
        
        /// <summary>
        /// Incremented on each Damage and reset to zero by Initialize; nothing in this class reads
        /// it.
        /// </summary>
        public int ReceivedDamageCount { get; set; }
        /// <summary>
        /// Reset to false by Initialize and otherwise set from outside; this class never reads it.
        /// </summary>
        public bool IsCollectable { get; set; }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
            ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
            var parrotData = data as ParrotData;
            SetColor(parrotData.Color);
            ReceivedDamageCount = 0;
            IsCollectable = false;
            _sprite.gameObject.SetActive(true);
            _skeletonAnimator.gameObject.SetActive(false);
            
            if (initializationType == ItemInitializationType.AtRuntime)
            {
                CoJumpIn().Execute(this);
            }
        }
        
        public override void Damage()
        {
            ReceivedDamageCount++;
            _itemDamagedSignal.Fire(this, false, 0f);
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false, 0f);
        }
        
        public void Collect()
        {
            SoundPlayer.Play(SoundType.ParrotMoveUpDesapp);
            CoCollect().Execute(this);
        }
        
        public void Jump(ItemCoords coords, Action callback)
        {
            SoundPlayer.Play(SoundType.ParrotMoveUpApp);
            CoJump(coords, callback).Execute(this);
        }

        #region Colorable
        public bool CanMakeCombination => _colorComponent.CanMakeCombination;
        public bool CanBeDestroyedInCombination => _colorComponent.CanBeDestroyedInCombination;
        public ItemColor Color => _colorComponent.Color;
        
        public void SetColor(ItemColor color)
        {
            _colorComponent.SetColor(color);
            // Reads the color back from the component, so the skeleton and the sprite follow
            // whatever value the component stored.
            var data = _graphicsData.FirstOrDefault(c => c.Color == _colorComponent.Color).Data;
            _skeletonAnimator.skeletonDataAsset = data;
            _sprite.SetSprite(GetSpriteNameForColor(_colorComponent.Color));
        }
        #endregion

        private IEnumerator CoCollect()
        {
            _checkTaskSignal.Fire(this, true);
            // The release time equals the wait below, so the event and the skeleton animation
            // cover the same 1.867 seconds.
            EventPublisher.Publish(new ReleaseItem(this, 1.867f));
            _sprite.gameObject.SetActive(false);
            _skeletonAnimator.gameObject.SetActive(true);
            _skeletonAnimator.state.SetAnimation(0, "Destroy", false);
            yield return new WaitForSeconds(1.867f);
            // Restores the resting state afterwards, undoing the swap to the skeleton.
            _sprite.gameObject.SetActive(true);
            _skeletonAnimator.gameObject.SetActive(false);
        }
        
        private string GetSpriteNameForColor(ItemColor color)
        {
            // Builds the name from the lowercased color name, so a color named Blue gives
            // parrot_blue.
            return $"parrot_{color.ToString().ToLower()}";
        }
        
        private IEnumerator CoJump(ItemCoords coords, Action callback)
        {
            yield return CoJumpOut().Execute(this);
            
            // Moves the parrot between the jump-out and jump-in routines, once the sprite has
            // faded out.
            _transform.localPosition = _positionHelper.GetLocalPosition(coords, ItemType);

            yield return CoJumpIn().Execute(this);
            
            callback();
        }
        
        private IEnumerator CoJumpOut()
        {
            _inOutAnimator.gameObject.SetActive(true);
            _inOutAnimator.Stop();
            _inOutAnimator.Play("OwlOut");
            
            DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0, 0.4f).SetEase(Ease.InOutCubic);
            
            yield return new WaitForSeconds(0.75f);
        }

        private IEnumerator CoJumpIn()
        {
            _inOutAnimator.gameObject.SetActive(true);
            _inOutAnimator.Stop();
            _inOutAnimator.Play("OwlIn");
            
            // Forces alpha to zero first, so the fade always starts from invisible.
            _sprite.color = new Color(1f, 1f, 1f, 0f);
            DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 1, 0.4f).SetEase(Ease.InOutCubic);
            
            yield return new WaitForSeconds(0.75f);
            
            _inOutAnimator.gameObject.SetActive(false);
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();
            _colorComponent = GetComponent<DefaultColorComponent>();
            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();
            
            _properties = new Dictionary<int, IItemProperty>
            {
                {1, this.gameObject.GetInterface<IColorable>()},
                {4, this.gameObject.GetInterface<ITargetable>()},
            };
        }
    }
}
