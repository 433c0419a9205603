/*
 * A colored match tile on the field that forwards each gameplay interface to a component taken
 * from its own GameObject. InitializeComponents fetches and initializes those components and fills
 * the integer-keyed _properties table. Initialize needs them in place, because it applies the
 * color and super type from TileData through those components and picks the sprite for the color
 * from the serialized graphics list. Damage can spawn an explosion for ice-block damage, resets
 * the damage source, and publishes a destroyed-item event and a task check. DamageAsNear only
 * publishes a non-destroying damage event.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Mitaro.TreasureHunters.Game.Damage;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Game.Moving;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace Mitaro.TreasureHunters.Game
{
    public class Tile : BaseItem, IMovable, IColorable, ISelectable, ISuperable, IFlareable, ITargetable, IHintable, IMixerable
    {
        /// <summary>
        /// Used only for ice-block damage in Damage.
        /// </summary>
        [Inject] private IExplosionsPool _explosionsFactory;
        
        [SerializeField]
        private tk2dSprite _sprite;

        /// <summary>
        /// Pairs of ItemColor and sprite name, searched by GetSpriteName.
        /// </summary>
        [SerializeField]
        private List<GraphicsData> _graphicsData = new List<GraphicsData>();

        private IMoveComponent _moveComponent;
        private IColorComponent _colorComponent;
        private ISelectComponent _selectComponent;
        private ISuperComponent _superComponent;
        private IFlareComponent _flareComponent;
        private ITargetComponent _targetComponent;
        private IHintComponent _hintComponent;

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);

            // Base setup runs first, then the color, super type and sprite are applied from the
            // data.
            Initialize(data);
        }

        public override void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent, Vector3 position)
        {
            base.InitializeWithPosition(coords, data, parent, position);

            Initialize(data);

            // Tiles placed at an explicit position fade from transparent white to opaque over 0.1
            // s.
            _sprite.color = new Color(1f, 1f, 1f, 0f);

            DOTween.ToAlpha(() => _sprite.color,
                            x => _sprite.color = x,
                            1f,
                            0.1f);
        }

        public override void Damage()
        {
            // Only ice-block damage spawns an explosion; any other source goes straight to the
            // events.
            switch (_damageSource)
            {
                case DamageSource.IceBlock:
                    _explosionsFactory.CreateExplosion(this);
                    break;
            }

            // Reset so that a later hit with no source set is handled as default damage.
            _damageSource = DamageSource.Default;

            // The first event marks this tile destroyed with no delay, and the second lets task
            // tracking count it.
            EventPublisher.Publish(new ItemDamagedEvent(this, isDestroyed: true, delay: 0f));
            EventPublisher.Publish(new CheckTaskEvent(this, isItemDestroyed: true));
        }

        public override void DamageAsNear()
        {
            // Near damage does not destroy the tile and publishes no task check.
            EventPublisher.Publish<ItemDamagedEvent>(new ItemDamagedEvent(this, false, 0.0f));
        }

        #region IMovable

        /// <summary>
        /// IMovable and IMixerable both route to the same move component.
        /// </summary>
        void IMovable.Move(MoveInfo moveInfo) => _moveComponent.Move(moveInfo);

        #endregion IMovable

        #region IColorable

        public bool CanMakeCombination => _colorComponent.CanMakeCombination;
        public bool CanBeDestroyedInCombination => _colorComponent.CanBeDestroyedInCombination;
        public ItemColor Color => _colorComponent.Color;

        public void SetColor(ItemColor color)
        {
            _colorComponent.SetColor(color);
            // The sprite is refreshed right after the color changes, so the graphics follow the
            // color that was set.
            RefreshGraphics();
        }

        #endregion IColorable

        #region ISelectable

        public void Select(bool value) => _selectComponent.Select(value);

        #endregion ISelectable

        #region ISuperable

        public SuperType SuperType => _superComponent.SuperType;

        public void SetSuperType(SuperType superType, SuperTypeSetReason setReason) => _superComponent.SetSuperType(superType, setReason);

        public void AnimateSuperLongExplosion() => _superComponent.AnimateSuperLongExplosion();

        public void AnimateTwoSuperLongCombination(BaseItem secondItem) => _superComponent.AnimateTwoSuperLongCombination(secondItem);

        #endregion ISuperable

        #region IFlareable

        public void Flare() => _flareComponent.Flare();

        #endregion IFlareable

        #region IHintable

        public void StartHint() => _hintComponent.StartHint();

        public void StopHint() => _hintComponent.StopHint();

        #endregion IHintable

        #region IMixerable

        void IMixerable.Move(MoveInfo moveInfo) => _moveComponent.Move(moveInfo);

        #endregion IMixerable

        private void Initialize(BaseItemData data)
        {
            // The data is read as TileData to get its color and super type.
            var colorableData = data as TileData;

            SetColor(colorableData.Color);
            SetSuperType(colorableData.SuperType, SuperTypeSetReason.Initialize);
            // RefreshGraphics already ran inside SetColor. Calling it again after the super type
            // is set brings the super component's graphics in line.
            RefreshGraphics();
        }

        private void RefreshGraphics()
        {
            _sprite.SetSprite(GetSpriteName(Color));
            // The base sprite reflects the color, and the super component then refreshes its own
            // graphics.
            _superComponent.RefreshGraphics();
        }

        protected override void InitializeComponents()
        {
            // Each component comes from GetComponent on this GameObject, so the object must carry
            // every listed type. The color and hint components are fetched but not initialized
            // here.
            base.InitializeComponents();

            _moveComponent = GetComponent<DefaultMoveComponent>();
            _moveComponent.Initialize();

            _colorComponent = GetComponent<DefaultColorComponent>();
            _selectComponent = GetComponent<DefaultSelectComponent>();
            _selectComponent.Initialize();

            _superComponent = GetComponent<DefaultSuperComponent>();
            _superComponent.Initialize();

            _flareComponent = GetComponent<ColoredFlareComponent>();
            _flareComponent.Initialize();

            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();

            _hintComponent = GetComponent<DefaultHintComponent>();

            // Each interface sits under a fixed integer key, with no entries for 2 or 6. Each
            // value is looked up on this GameObject through GetInterface.
            _properties = new Dictionary<int, IItemProperty>
            {
                { 0, gameObject.GetInterface<IMovable>() },
                { 1, gameObject.GetInterface<IColorable>() },
                { 3, gameObject.GetInterface<ISelectable>() },
                { 5, gameObject.GetInterface<ISuperable>() },
                { 7, gameObject.GetInterface<IFlareable>() },
                { 4, gameObject.GetInterface<ITargetable>() },
                { 8, gameObject.GetInterface<IHintable>() },
                { 9, gameObject.GetInterface<IMixerable>() },
            };
        }

        private string GetSpriteName(ItemColor color)
        {
            // Returns the sprite name of the first entry whose color matches.
            return _graphicsData.FirstOrDefault(c => c.Color == color).SpriteName;
        }

        [System.Serializable]
        private class GraphicsData
        {
            public ItemColor Color;
            public string SpriteName;
        }
    }
}
