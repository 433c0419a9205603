/*
 * Bomb is a colored board item with a countdown number, and it forwards its movement, selection,
 * color, super, target and hint behavior to sibling components on the same GameObject.
 * InitializeComponents fetches those components and builds the property lookup. Then either public
 * Initialize overload runs the base setup and the private Initialize, which reads BombData for
 * color and timer and resets the super type to Simple. The timer lives only in that BombData
 * object, so DecreaseTimer and IncreaseTimer change the shared data and refresh the on-screen
 * text. Damage may spawn an explosion and then raises the damage and task signals.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Damage;
using Game.Damage.Signals;
using Game.Field.Events;
using Game.Moving;
using UnityEngine;
using Zenject;

namespace Game
{
    public class Bomb : BaseItem, IMovable, IColorable, ISelectable, ISuperable, ITargetable, IHintable, IMixerable,
        IItemProperty
    {
        /// <summary>
        /// Used only by Damage, which asks it to create an explosion when the damage source is
        /// Default.
        /// </summary>
        [Inject] private IExplosionsPool _explosionsFactory;

        [SerializeField] private tk2dSprite _sprite;
        [SerializeField] private TextMeshController _timer;
        [SerializeField] private Animation _timerAnimation;

        private IMoveComponent _moveComponent;
        private IColorComponent _colorComponent;
        private ISelectComponent _selectComponent;
        private ITargetComponent _targetComponent;
        private IHintComponent _hintComponent;
        private ISuperComponent _superComponent;

        /// <summary>
        /// Assigned by the private Initialize from the item data cast to BombData. Timer,
        /// DecreaseTimer and IncreaseTimer all read or change it, so they need an Initialize call
        /// first.
        /// </summary>
        private BombData _bombData;

        /// <summary>
        /// Inspector table mapping each color to a sprite name. GetSpriteName uses the first entry
        /// whose Color matches, so a duplicate color only ever uses its earlier entry.
        /// </summary>
        [SerializeField] private List<GraphicsData> _graphicsData = new List<GraphicsData>();

        public int Timer
        {
            get { return _bombData.Timer; }
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
            ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
            Initialize(data);
        }

        public override void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent,
            Vector3 position)
        {
            base.InitializeWithPosition(coords, data, parent, position);
            Initialize(data);
        }

        public override void Damage()
        {
            // Only the Default source creates an explosion. Any other source skips straight to the
            // reset and signals below.
            switch (_damageSource)
            {
                case DamageSource.Default:
                    _explosionsFactory.CreateExplosion(this);

                    break;
            }
            // The source goes back to Default after every hit, so a later Damage with no source
            // set beforehand will explode.
            _damageSource = DamageSource.Default;

            // A bomb always passes true here, unlike DamageAsNear, which passes false.
            _itemDamagedSignal.Fire(this, true, 0.0f);

            // The task check fires only while the super component reports Simple, for example
            // right after Initialize, which sets Simple.
            if (SuperType == SuperType.Simple)
            {
                _checkTaskSignal.Fire(this, true);
            }
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false, 0.0f);
        }

        /// <summary>
        /// Lowers the stored value by one, shows it and plays the tick clip. For example, a timer
        /// of 3 becomes 2 and the text reads "2". No lower bound is kept here.
        /// </summary>
        public void DecreaseTimer()
        {
            _bombData.Timer--;
            _timer.SetText(_bombData.Timer.ToString());

            _timerAnimation.Play("TileBombTickAnimation");
        }

        /// <summary>
        /// Adds value with no tick animation. A negative value lowers the timer, so a timer of 5
        /// with value -2 shows "3".
        /// </summary>
        public void IncreaseTimer(int value)
        {
            _bombData.Timer += value;
            _timer.SetText(_bombData.Timer.ToString());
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
        /// The color component is updated first because RefreshGraphics reads the color back
        /// through the Color property to pick the sprite.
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

        public void StartHint()
        {
            _hintComponent.StartHint();
        }

        public void StopHint()
        {
            _hintComponent.StopHint();
        }

        /// <summary>
        /// The explicit mixer move goes to the same move component as the public Move.
        /// </summary>
        void IMixerable.Move(MoveInfo moveInfo)
        {
            _moveComponent.Move(moveInfo);
        }

        #region private methods

        /// <summary>
        /// Shared tail of both public Initialize overloads, which run it after the base setup.
        /// SetColor already refreshes the graphics once.
        /// </summary>
        private void Initialize(BaseItemData data)
        {
            _bombData = data as BombData;
            SetColor(_bombData.Color);
            _timer.SetText(_bombData.Timer.ToString());

            // Each initialization resets the super type to Simple. The graphics are then refreshed
            // again, so the super component draws that reset state as well as the color.
            SetSuperType(SuperType.Simple, SuperTypeSetReason.Initialize);
            RefreshGraphics();
        }

        private void RefreshGraphics()
        {
            _sprite.SetSprite(GetSpriteName(Color));
            _superComponent.RefreshGraphics();
        }

        /// <summary>
        /// Fetches the Default* components from this GameObject. The move, select, target and super
        /// components get an Initialize call here, but the color and hint components do not.
        /// </summary>
        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            _moveComponent = GetComponent<DefaultMoveComponent>();
            _moveComponent.Initialize();

            _colorComponent = GetComponent<DefaultColorComponent>();

            _selectComponent = GetComponent<DefaultSelectComponent>();
            _selectComponent.Initialize();

            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();

            _hintComponent = GetComponent<DefaultHintComponent>();

            _superComponent = GetComponent<DefaultSuperComponent>();
            _superComponent.Initialize();

            // Maps each property type number to the interface found on this GameObject, seven
            // entries in all.
            _properties = new Dictionary<int, IItemProperty>
            {
                {(int) ItemPropertyType.Movable, gameObject.GetInterface<IMovable>()},
                {(int) ItemPropertyType.Colorable, gameObject.GetInterface<IColorable>()},
                {(int) ItemPropertyType.Selectable, gameObject.GetInterface<ISelectable>()},
                {(int) ItemPropertyType.Superable, gameObject.GetInterface<ISuperable>()},
                {(int) ItemPropertyType.Targetable, gameObject.GetInterface<ITargetable>()},
                {(int) ItemPropertyType.Hintable, gameObject.GetInterface<IHintable>()},
                {(int) ItemPropertyType.Mixerable, gameObject.GetInterface<IMixerable>()}
            };
        }

        private string GetSpriteName(ItemColor color)
        {
            // Finds the sprite by the first table entry with a matching color and reads its
            // SpriteName.
            return _graphicsData.FirstOrDefault(c => c.Color == color
            )
                .SpriteName;
        }

        #endregion

        /// <summary>
        /// One inspector row pairing a color with the sprite name to show for it.
        /// </summary>
        [System.Serializable]
        private class GraphicsData
        {
            public ItemColor Color;
            public string SpriteName;
        }
    }
}
