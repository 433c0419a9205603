/*
 * A movable, selectable, targetable, hintable board item whose look comes from a table of sprite
 * and animation names for each medallion type. Initialize and InitializeWithPosition both run the
 * base setup, then read MedallionData and show the resting sprite for its type. Either kind of
 * damage starts the Destroy coroutine. Destroy swaps the sprite for the break animation, plays a
 * sound and, after 0.2 seconds, fires the task check and the damaged signal. Movement, selection
 * and hints go to components fetched in InitializeComponents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Game.Damage;
using Game.Field.Events;
using Game.Moving;
using Game.Signals;
using Game.Task;
using Game.View;
using Sound;
using UnityEngine;
using Zenject;

namespace Game
{
    public class Medallion : BaseItem, IMovable, ISelectable, ITargetable, IHintable, IMixerable, IItemProperty
    {
        /// <summary>
        /// One inspector row maps a MedallionType to the sprite shown at rest and the animation
        /// played on destruction; lookups take the first row whose type matches.
        /// </summary>
        [Serializable]
        private class GraphicsData
        {
            public MedallionType MedallionType;
            public string SpriteName;
            public string AnimationName;
        }
        
        [SerializeField]
        private tk2dSprite _sprite;
        
        [SerializeField]
        private tk2dSpriteAnimator _animator;

        private IMoveComponent _moveComponent;
        private ISelectComponent _selectComponent;
        private ITargetComponent _targetComponent;
        private IHintComponent _hintComponent;
        
        /// <summary>
        /// Set by the private Initialize; MedallionType and Destroy both read it, so they need
        /// initialization to have run first.
        /// </summary>
        private MedallionData _data;

        [SerializeField]
        List<GraphicsData> _graphicsData = new List<GraphicsData>();
        
        public Medallion()
        {
        }

        public MedallionType MedallionType
        {
            get => _data.MedallionType;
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
        /// IMovable and IMixerable both declare Move, so each is implemented explicitly, and both
        /// route to the same move component.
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

            // Registers the implemented interfaces under integer keys; Owl and Rune use the same
            // keys for the same interfaces.
            _properties = new Dictionary<int, IItemProperty>
            {
                {0, this.gameObject.GetInterface<IMovable>()},
                {3, this.gameObject.GetInterface<ISelectable>()},
                {4, this.gameObject.GetInterface<ITargetable>()},
                {8, this.gameObject.GetInterface<IHintable>()},
                {9, this.gameObject.GetInterface<IMixerable>()},
            };
        }
        
        private IEnumerator Destroy()
        {
            // Hides the static sprite and shows the animator, so the break animation is the only
            // thing visible.
            _sprite.gameObject.SetActive(false);
            _animator.gameObject.SetActive(true);
            _animator.Play(GetGraphicsData(_data.MedallionType).AnimationName);
            
            SoundPlayer.Play(SoundType.CookieDestroy);
            
            yield return new WaitForSeconds(0.2f);
            
            // These fire only after 0.2 seconds of the animation have played; the damaged signal
            // passes true with 0.4.
            _checkTaskSignal.Fire(this, true);
            _itemDamagedSignal.Fire(this, true, 0.4f);
        }

        private void Initialize(BaseItemData data)
        {
            _data = data as MedallionData;
            
            // Resets visibility to the resting state, undoing the swap that Destroy makes.
            _sprite.gameObject.SetActive(true);
            _animator.gameObject.SetActive(false);
            _sprite.SetSprite(GetGraphicsData(_data.MedallionType).SpriteName);
        }
        
        private GraphicsData GetGraphicsData(MedallionType medallionType)
        {
            return _graphicsData.FirstOrDefault(c => c.MedallionType == medallionType);
        }
    }
}
