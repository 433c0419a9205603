/*
 * Medallion field item that can be moved, selected, targeted, hinted and mixed, with each
 * capability forwarded to a component fetched from the same GameObject. Both initialization paths
 * run the base setup and then apply MedallionData, which shows the static sprite for the medallion
 * type. Direct and nearby damage run the same destroy coroutine. It swaps to the animator, plays
 * the type's animation and a sound, and after a short delay publishes a task check and the damage
 * event. Sprite and animation names come from the serialized _graphicsData list, matched by
 * MedallionType.
 */
using DG.Tweening;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Game.Moving;
using Mitaro.TreasureHunters.Sound;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class Medallion : BaseItem, IMovable, ISelectable, ITargetable, IHintable, IMixerable
    {
        [SerializeField]
        private tk2dSprite _sprite;
        [SerializeField]
        private tk2dSpriteAnimator _animator;
        /// <summary>
        /// Holds one entry per MedallionType. Lookups take the first match, so every type in use
        /// needs an entry, or GetGraphicsData returns null and reading a name from it fails.
        /// </summary>
        [SerializeField]
        private List<GraphicsData> _graphicsData = new List<GraphicsData>();
        private IMoveComponent _moveComponent;
        private ISelectComponent _selectComponent;
        private ITargetComponent _targetComponent;
        private IHintComponent _hintComponent;
        private MedallionData _data;

        public MedallionType MedallionType
        {
            get { return _data.MedallionType; }
        }

        public override void Damage()
        {
            StartCoroutine(Destroy());
        }

        public override void DamageAsNear()
        {
            StartCoroutine(Destroy());
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
            Initialize(data);
        }

        public override void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent, Vector3 position)
        {
            base.InitializeWithPosition(coords, data, parent, position);
            Initialize(data);
        }

        /// <summary>
        /// IMovable and IMixerable both declare Move, and both explicit implementations route to
        /// the same move component.
        /// </summary>
        void IMovable.Move(MoveInfo moveInfo)
        {
            _moveComponent.Move(moveInfo);
        }

        public void Select(bool value)
        {
            _selectComponent.Select(value);
        }

        public void StartHint()
        {
            _hintComponent.StartHint();
        }

        public void StopHint()
        {
            _hintComponent.StopHint();
        }

        void IMixerable.Move(MoveInfo moveInfo)
        {
            _moveComponent.Move(moveInfo);
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();
            _moveComponent = GetComponent<DefaultMoveComponent>();
            _moveComponent.Initialize();
            _selectComponent = GetComponent<DefaultSelectComponent>();
            _selectComponent.Initialize();
            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();
            _hintComponent = GetComponent<DefaultHintComponent>();
            // Capabilities are keyed by integer ids. Owl registers the shared interfaces under the
            // same ids (0 movable, 3 selectable, 4 targetable, 8 hintable); 9 for IMixerable
            // appears only here.
            _properties = new Dictionary<int, IItemProperty>() 
            {
                { 0, gameObject.GetInterface<IMovable>() },
                { 3, gameObject.GetInterface<ISelectable>() },
                { 4, gameObject.GetInterface<ITargetable>() },
                { 8, gameObject.GetInterface<IHintable>() },
                { 9, gameObject.GetInterface<IMixerable>() }
            };
        }

        private IEnumerator Destroy()
        {
            _sprite.gameObject.SetActive(false);
            _animator.gameObject.SetActive(true);
            _animator.Play(GetGraphicsData(_data.MedallionType).AnimationName);
            SoundController.Play(SoundType.CookieDestroy);
            // The events are published 0.2 s after the animation and sound start, and the task
            // check goes out before the damage event.
            yield return new WaitForSeconds(0.2f);
            EventPublisher.Publish(new CheckTaskEvent(this, true));
            EventPublisher.Publish(new ItemDamagedEvent(this, true, 0.4f));
        }

        private void Initialize(BaseItemData data)
        {
            _data = data as MedallionData;
            // Undoes the sprite/animator visibility that Destroy flips, so a reinitialized
            // instance shows its static sprite again.
            _sprite.gameObject.SetActive(true);
            _animator.gameObject.SetActive(false);
            _sprite.SetSprite(GetGraphicsData(_data.MedallionType).SpriteName);
        }

        private GraphicsData GetGraphicsData(MedallionType medallionType)
        {
            return _graphicsData.FirstOrDefault(c => c.MedallionType == medallionType);
        }

        [Serializable]
        private class GraphicsData
        {
            public MedallionType MedallionType;
            public string SpriteName;
            public string AnimationName;
        }
    }
}
