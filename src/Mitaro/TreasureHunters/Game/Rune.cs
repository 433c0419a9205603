/*
 * Handles a destructible rune piece that can be moved, selected, targeted and hinted. These
 * abilities are handed to the default components collected in InitializeComponents. Both
 * initialization paths start an endless idle loop, and its handle is kept so OnDisable can stop
 * it.
 */
using System.Collections;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Game.Moving;
using Mitaro.TreasureHunters.Sound;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class Rune : 
        BaseItem, IHintable, ISelectable, IMovable, ITargetable
    {
        [SerializeField]
        private tk2dSpriteAnimator _animator;
        
        private IMoveComponent _moveComponent;
        private ISelectComponent _selectComponent;
        private ITargetComponent _targetComponent;
        private IHintComponent _hintComponent;
        /// <summary>
        /// Holds the handle of the running idle loop; it is overwritten each time either Initialize
        /// method runs.
        /// </summary>
        private Coroutine _idleCoroutine;

        public override void Damage()
        {
            SoundController.Play(SoundType.CrystalDestroy);
            // A direct hit destroys the rune at once: the destroy flag is true with zero delay.
            // Damage from a nearby hit only reports it as damaged.
            EventPublisher.Publish(new ItemDamagedEvent(this, true, 0));
            EventPublisher.Publish(new CheckTaskEvent(this, true));
        }

        public override void DamageAsNear()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this, false, 0));
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
            ItemInitializationType initializationType)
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

            // Maps integer keys to this object's interfaces: key 0 to IMovable, 3 to ISelectable,
            // 4 to ITargetable and 8 to IHintable.
            _properties = new System.Collections.Generic.Dictionary<int, IItemProperty>()
            {
                { 0, gameObject.GetInterface<IMovable>() },
                { 3, gameObject.GetInterface<ISelectable>() },
                { 4, gameObject.GetInterface<ITargetable>() },
                { 8, gameObject.GetInterface<IHintable>() },
            };
        }

        private void OnDisable()
        {
            // Null when neither Initialize method has run, so the loop is stopped only if it was
            // started.
            if (_idleCoroutine != null)
            {
                StopCoroutine(_idleCoroutine);
            }
        }

        private IEnumerator IdleAnimationCoroutine()
        {
            while (true)
            {
                // Random.Range on floats draws a pause between 1.5 and 4 seconds, so runes on the
                // board do not play "RuneIdle" in step.
                yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 4f));
                _animator.Play("RuneIdle");
            }
        }
    }
}
