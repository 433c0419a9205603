/*
 * A movable, selectable, targetable, hintable board item with a repeating idle animation that is
 * destroyed by a single hit. Both initialization paths run the base setup and then start a loop
 * that plays the idle animation after a random pause of 1.5 to 4 seconds, with no end. The
 * coroutine handle is kept so that OnDisable can stop the loop. A direct hit plays the destroy
 * sound, fires the damaged signal with true and then fires the task check; nearby damage only
 * fires the signal with false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Damage;
using Game.Item;
using Game.Moving;
using Game.Signals;
using Game.Task;
using Sound;
using UnityEngine;
using Zenject;

namespace Game
{
    public class Rune : BaseItem, IHintable, ISelectable, IMovable, ITargetable, IItemProperty
    {
        [SerializeField] 
        private tk2dSpriteAnimator _animator; 
        
        private IMoveComponent _moveComponent;
        private ISelectComponent _selectComponent;
        private ITargetComponent _targetComponent;
        private IHintComponent _hintComponent;

        /// <summary>
        /// Holds the latest idle loop; each initialization overwrites it with a new one.
        /// </summary>
        private Coroutine _idleCoroutine;
        
        public Rune()
        {
        }

        public override void Damage()
        {
            SoundPlayer.Play(SoundType.CrystalDestroy);
            _itemDamagedSignal.Fire(this, true, 0f);
            _checkTaskSignal.Fire(this, true);
        }
        
        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false, 0f);
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
            _idleCoroutine = StartCoroutine(IdleAnimationCoroutine());
        }
        
        public override void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent, Vector3 position)
        {
            base.InitializeWithPosition(coords, data, parent, position);
            _idleCoroutine = StartCoroutine(IdleAnimationCoroutine());
        }

        public void Move(MoveInfo moveInfo)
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
            
            // Uses the same integer keys as Medallion and Owl for these four interfaces.
            _properties = new Dictionary<int, IItemProperty>
            {
                {0, this.gameObject.GetInterface<IMovable>()},
                {3, this.gameObject.GetInterface<ISelectable>()},
                {4, this.gameObject.GetInterface<ITargetable>()},
                {8, this.gameObject.GetInterface<IHintable>()},
            };
        }

        private void OnDisable()
        {
            // Null until the first initialization, so disabling before then stops nothing.
            if (_idleCoroutine != null)
            {
                StopCoroutine(_idleCoroutine);
            }
        }

        private IEnumerator IdleAnimationCoroutine()
        {
            while (true)
            {
                // Unity's float Random.Range can return any value from 1.5 to 4, endpoints
                // included, so the idle plays come at irregular times.
                yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 4f));
                _animator.Play("RuneIdle");
            }
        }
    }
}
