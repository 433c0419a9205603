/*
 * Drives a colored parrot piece on the board: it can be damaged, jump to another cell, and be
 * collected with a Spine "Destroy" animation. The colour lives in a shared colour component, and
 * SetColor keeps both visuals in step with it: the static tk2d sprite and the Spine skeleton.
 * Movement is two coroutines run in sequence. JumpOut fades the sprite away, the transform is then
 * repositioned, and JumpIn fades it back before the caller's callback runs. Collection swaps the
 * sprite for the skeleton for a fixed duration, then swaps back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Game.Moving;
using Mitaro.TreasureHunters.Sound;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class Parrot : 
        BaseItem, ITargetable, IColorable, IItemProperty
    {
        /// <summary>
        /// Pairs an item colour with its Spine skeleton asset; SetColor picks the first entry whose
        /// Color matches the current colour.
        /// </summary>
        [Serializable]
        private class GraphicsData
        {
            public ItemColor Color;
            public Spine.Unity.SkeletonDataAsset Data;
        }

        [SerializeField]
        private Spine.Unity.SkeletonAnimation _skeletonAnimator;
        [SerializeField]
        private tk2dSprite _sprite;
        [SerializeField]
        private tk2dSpriteAnimator _inOutAnimator;
        [SerializeField]
        private List<GraphicsData> _graphicsData = new List<GraphicsData>();
        
        private IColorComponent _colorComponent;
        private ITargetComponent _targetComponent;

        public int ReceivedDamageCount { get; set; }
        public bool IsCollectable { get; set; }

        public override void Initialize(ItemCoords coords, BaseItemData data,
            Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);

            // If data is not a ParrotData, the as-cast yields null and the SetColor call below
            // throws.
            var parrotData = data as ParrotData;

            SetColor(parrotData.Color);
            ReceivedDamageCount = 0;
            IsCollectable = false;
            _sprite.gameObject.SetActive(true);
            _skeletonAnimator.gameObject.SetActive(false);

            // Only pieces created while the level is running play the jump-in entrance; pieces
            // built another way show the sprite at once.
            if (initializationType == ItemInitializationType.AtRuntime)
            {
                StartCoroutine(JumpIn());
            }
        }

        public override void Damage()
        {
            // Only direct damage is counted here; DamageAsNear publishes the same event without
            // touching ReceivedDamageCount.
            ReceivedDamageCount++;
            EventPublisher.Publish(new ItemDamagedEvent(this, false, 0));
        }

        public override void DamageAsNear()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this, false, 0));
        }

        public void Collect()
        {
            SoundController.Play(SoundType.ParrotMoveUpDesapp);
            StartCoroutine(CollectCoroutine());
        }

        public void Jump(ItemCoords coords, Action callback)
        {
            SoundController.Play(SoundType.ParrotMoveUpApp);
            StartCoroutine(JumpCoroutine(coords, callback));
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

        public void SetColor(ItemColor color)
        {
            _colorComponent.SetColor(color);

            // Looks up by the component's colour after SetColor rather than by the argument, so
            // the graphics follow whatever colour the component ended up holding.
            var data = _graphicsData.FirstOrDefault(c => c.Color == _colorComponent.Color).Data;
            _skeletonAnimator.skeletonDataAsset = data;

            // The sprite name is "parrot_" plus the lowercased enum name, so a colour named Blue
            // would give "parrot_blue".
            _sprite.SetSprite(GetSpriteNameForColor(_colorComponent.Color));
        }

        private IEnumerator CollectCoroutine()
        {
            // The same value is passed as the ReleaseItem delay and used as the wait, so the
            // visuals swap back exactly when that period ends.
            const float DestroyingDuration = 1.867f;

            EventPublisher.Publish(new CheckTaskEvent(this, true));
            EventPublisher.Publish(new ReleaseItem(this, DestroyingDuration));
            // The static sprite is hidden and the skeleton shown only while "Destroy" plays; the
            // last two lines undo this swap.
            _sprite.gameObject.SetActive(false);
            _skeletonAnimator.gameObject.SetActive(true);
            _skeletonAnimator.state.SetAnimation(0, "Destroy", false);

            yield return new WaitForSeconds(DestroyingDuration);

            _sprite.gameObject.SetActive(true);
            _skeletonAnimator.gameObject.SetActive(false);
        }

        private string GetSpriteNameForColor(ItemColor color)
        {
            return string.Format("parrot_{0}", color.ToString().ToLower());
        }

        private IEnumerator JumpCoroutine(ItemCoords coords, Action callback)
        {
            // The order matters: the piece fades out at its old cell, moves while invisible, fades
            // in at the new cell, and only then calls the callback.
            yield return StartCoroutine(JumpOut());

            _transform.localPosition = _positionHelper.GetLocalPosition(coords, ItemType);

            yield return StartCoroutine(JumpIn());

            callback();
        }

        private IEnumerator JumpOut()
        {
            const float JumpOutDuration = 0.75f;

            _inOutAnimator.gameObject.SetActive(true);
            _inOutAnimator.Stop();
            _inOutAnimator.Play("OwlOut");

            // The 0.4 s fade finishes inside the 0.75 s wait, so the sprite is fully transparent
            // before JumpCoroutine moves the transform.
            DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0, 0.4f).SetEase(Ease.InOutCubic);

            yield return new WaitForSeconds(JumpOutDuration);
        }

        private IEnumerator JumpIn()
        {
            const float JumpInDuration = 0.75f;

            _inOutAnimator.gameObject.SetActive(true);
            _inOutAnimator.Stop();
            _inOutAnimator.Play("OwlIn");

            // Alpha is forced to 0 first, so the fade always starts from invisible even if no
            // JumpOut ran before.
            _sprite.color = new Color(1, 1, 1, 0);
            DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 1, 0.4f).SetEase(Ease.InOutCubic);

            yield return new WaitForSeconds(JumpInDuration);

            // The in/out animator stays active after JumpOut and is hidden only here, at the end
            // of the entrance.
            _inOutAnimator.gameObject.SetActive(false);
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            _colorComponent = GetComponent<DefaultColorComponent>();

            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();
            
            // Maps integer keys to this object's own interfaces: key 1 to IColorable and key 4 to
            // ITargetable. SetColor depends on _colorComponent, which is assigned in this method.
            _properties = new Dictionary<int, IItemProperty>()
            {
                { 1, gameObject.GetInterface<IColorable>() },
                { 4, gameObject.GetInterface<ITargetable>() },
            };
        }
    }
}
