/*
 * Basic colored field tile that passes most behaviour to sibling components: move, color, select,
 * super, flare, target and hint. Both initialization paths apply the TileData color and super type
 * and refresh graphics; the positioned path also fades the sprite in. Damage spawns an explosion
 * only when the source is Default, resets the source, and fires the damaged and task-check
 * signals, while neighbour damage only fires the damaged signal. InitializeComponents fetches the
 * components and builds the property map, and the delegating members rely on it having run.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Game.Damage;
using Game.Mechanics.Components;
using Game.Moving;
using Map;
using Sound;
using UnityEngine;
using Zenject;

namespace Game
{
    public class Tile : BaseItem, IMovable, IColorable, ISelectable, ISuperable, IFlareable, ITargetable, IHintable, IMixerable, IItemProperty
    {
        /// <summary>
        /// Pool used to spawn the explosion effect when the damage source is Default.
        /// </summary>
        [Inject]
        private IExplosionsPool _explosionsFactory;

        [SerializeField]
        private tk2dSprite _sprite;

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
            // Calls the private Initialize(BaseItemData) overload, not this override.
            Initialize(data);
        }

        public override void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent, Vector3 position)
        {
            base.InitializeWithPosition(coords, data, parent, position);
            Initialize(data);
            // Starts fully transparent and fades to opaque over 0.1 s, whereas the Initialize path
            // leaves the sprite color as it is.
            _sprite.color = new Color(1f, 1f, 1f, 0f);
            DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 1f, 0.1f);
        }

        public override void Damage()
        {
            // Only Default damage spawns an explosion; any other source skips it.
            switch (_damageSource)
            {
                case DamageSource.Default:
                    _explosionsFactory.CreateExplosion(this);
                    break;
            }

            // Resets the source, so the next damage spawns an explosion unless a source is set
            // again first.
            _damageSource = DamageSource.Default;
            // Passes true here, whereas DamageAsNear passes false.
            _itemDamagedSignal.Fire(this, true);
            _checkTaskSignal.Fire(this);
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false);
        }

        /// <summary>
        /// The explicit IMovable and IMixerable moves both go to the same move component.
        /// </summary>
        void IMovable.Move(MoveInfo moveInfo)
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
        /// Changing the color redraws the sprite and the super graphics at once.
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

        void IMixerable.Move(MoveInfo moveInfo)
        {
            _moveComponent.Move(moveInfo);
        }

        /// <summary>
        /// Precondition: data is a TileData. SetColor already refreshes graphics; the final
        /// RefreshGraphics runs again after the super type is set, so the sprite and super graphics
        /// show the final state.
        /// </summary>
        private void Initialize(BaseItemData data)
        {
            var tileData = data as TileData;
            SetColor(tileData.Color);
            SetSuperType(tileData.SuperType, SuperTypeSetReason.Initialize);
            RefreshGraphics();
        }

        /// <summary>
        /// The sprite comes from the color's graphics entry, and the super component then redraws
        /// its own part.
        /// </summary>
        private void RefreshGraphics()
        {
            _sprite.SetSprite(GetSpriteName(Color));
            _superComponent.RefreshGraphics();
        }

        /// <summary>
        /// Each component is fetched from this GameObject by concrete type. The color and hint
        /// components are used without an Initialize call; the others are initialized here.
        /// </summary>
        protected override void InitializeComponents()
        {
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

            // Maps each property type, keyed by its int value, to an interface on this GameObject:
            // eight entries, one for each interface the tile implements other than IItemProperty.
            _properties = new Dictionary<ItemPropertyType, IItemProperty>()
            {
                { ItemPropertyType.Movable, gameObject.GetInterface<IMovable>() },
                { ItemPropertyType.Color, gameObject.GetInterface<IColorable>() },
                { ItemPropertyType.Selectable, gameObject.GetInterface<ISelectable>() },
                { ItemPropertyType.Superable, gameObject.GetInterface<ISuperable>() },
                { ItemPropertyType.Flareable, gameObject.GetInterface<IFlareable>() },
                { ItemPropertyType.Targetable, gameObject.GetInterface<ITargetable>() },
                { ItemPropertyType.Hintable, gameObject.GetInterface<IHintable>() },
                { ItemPropertyType.Mixer, gameObject.GetInterface<IMixerable>() }
            }.ToDictionary(pair => (int)pair.Key, pair => pair.Value);
        }

        /// <summary>
        /// Each color in use needs an entry in _graphicsData; otherwise FirstOrDefault returns null
        /// and reading SpriteName throws.
        /// </summary>
        private string GetSpriteName(ItemColor color)
        {
            return _graphicsData.FirstOrDefault(c => c.Color == color).SpriteName;
        }

        #region GraphicsData

        /// <summary>
        /// Inspector-set pair of a color and its sprite name, looked up by color.
        /// </summary>
        [System.Serializable]
        private class GraphicsData
        {
            public ItemColor Color;
            public string SpriteName;
        }

        #endregion
    }
}
