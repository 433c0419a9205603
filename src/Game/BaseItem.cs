/*
 * Base component for a field item: it places itself on the board, holds a table of optional
 * behaviours keyed by property kind, and plays DOTween scale and move animations. Callers first
 * run Initialize or InitializeWithPosition, which parents the item, records its coords, caches its
 * Transform and runs the one-time InitializeComponents hook; the tween methods rely on that cached
 * Transform. Typed getters such as GetMovableProperty look in the property table and return null
 * when the kind is absent. Show and IsShow gate Appear, while Deactivate and Activate toggle the
 * GameObject.
 */
using DG.Tweening;
using Game.Damage;
using Game.Damage.Signals;
using Game.Field.Signals;
using UnityEngine;
using Zenject;

namespace Game
{
    public abstract class BaseItem : MonoBehaviour
    {
        /// <summary>
        /// Filled by Zenject injection, so it is only usable once the item has been injected;
        /// Initialize relies on it to place the item.
        /// </summary>
        [Inject] protected PositionHelper _positionHelper;

        [Inject] protected ItemDamagedSignal.Trigger _itemDamagedSignal;
        [Inject] protected CheckTaskSignal.Trigger _checkTaskSignal;

        public ItemType ItemType;
        [HideInInspector] public ItemCoords Coords;
        /// <summary>
        /// Starts true; when false, Appear returns without animating.
        /// </summary>
        [HideInInspector] public bool IsShow = true;
        [HideInInspector] public bool IsAppeared;

        protected Transform _transform;

        protected DamageSource _damageSource;

        private bool _isComponentsInitialized;

        public abstract void Damage();
        public abstract void DamageAsNear();

        /// <summary>
        /// Keyed by the int value of ItemProperty, so an item holds at most one property of each
        /// kind; it starts empty and only subclasses can add to it.
        /// </summary>
        protected System.Collections.Generic.Dictionary<int, IItemProperty> _properties = new System.Collections.Generic.Dictionary<int, IItemProperty>();

        protected BaseItem()
        {

        }

        public virtual void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
        {
            // Parenting and coords come first; the position is then computed from the coords and
            // this item's ItemType.
            Initialize(coords, parent);

            _transform.localPosition = _positionHelper.GetLocalPosition(coords, ItemType);
        }

        public virtual void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent, Vector3 position)
        {
            Initialize(coords, parent);

            _transform.localPosition = position;
        }

        /// <summary>
        /// Есть ли свойства
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public bool HasProperty(ItemProperty property)
        {
            return _properties.ContainsKey((int) property);
        }

        /// <summary>
        /// Есть ли все перечисленные свойства
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        public bool HasProperties(System.Collections.Generic.List<ItemProperty> properties)
        {
            // An empty list yields true.
            foreach (var property in properties)
            {
                if (!HasProperty(property))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Свойство перемещения
        /// </summary>
        /// <returns></returns>
        public IMovable GetMovableProperty()
        {
            // Null both when no Movable entry exists and when the stored entry does not implement
            // IMovable.
            return GetProperty(ItemProperty.Movable) as IMovable;
        }

        /// <summary>
        /// Свойство миксирования
        /// </summary>
        /// <returns></returns>
        public IMixerable GetMixerableProperty()
        {
            return GetProperty(ItemProperty.Mixerable) as IMixerable;
        }

        /// <summary>
        /// Свойство цвета
        /// </summary>
        /// <returns></returns>
        public IColorable GetColorableProperty()
        {
            return GetProperty(ItemProperty.Colorable) as IColorable;
        }

        /// <summary>
        /// Свойство селектирования (выбора)
        /// </summary>
        /// <returns></returns>
        public ISelectable GetSelectableProperty()
        {
            return GetProperty(ItemProperty.Selectable) as ISelectable;
        }

        /// <summary>
        /// Свойство супер
        /// </summary>
        /// <returns></returns>
        public ISuperable GetSuperableProperty()
        {
            return GetProperty(ItemProperty.Superable) as ISuperable;
        }

        /// <summary>
        /// Свойство вспышек
        /// </summary>
        /// <returns></returns>
        public IFlareable GetFlareableProperty()
        {
            return GetProperty(ItemProperty.Flareable) as IFlareable;
        }
        /// <summary>
        /// Свойство подсказок
        /// </summary>
        /// <returns></returns>
        public IHintable GetHintableProperty()
        {
            return GetProperty(ItemProperty.Hintable) as IHintable;
        }

        public void SetDamageSource(DamageSource damageSource)
        {
            _damageSource = damageSource;
        }

        public void Deactivate()
        {
            // Deactivate may run on an item that was never initialized, so the Transform is
            // fetched here if not yet cached.
            if (_transform == null)
            {
                _transform = GetComponent<Transform>();
            }

            _transform.position = Vector3.zero;

            gameObject.SetActive(false);
        }

        public void Activate()
        {
            gameObject.SetActive(true);
        }

        public void MoveItemToCenterOfCombination(ItemCoords targetCoords, TweenCallback callback)
        {
            // The target comes from the coords extension at 70 units per step, so coords (2,3)
            // give local position (140,-210,0). Needs the Transform cached by Initialize.
            _transform.DOLocalMove(targetCoords.GetLocalPosition(), 0.3f, false).SetEase(Ease.InOutQuint).OnComplete(callback);
        }

        public bool CanComposeCombination()
        {
            var superableProperty = GetSuperableProperty();

            // A Colorable item qualifies unless its super property is SuperLong; a Colorable item
            // with no super property qualifies, and one without Colorable never does.
            return HasProperty(ItemProperty.Colorable) && (superableProperty == null || !(superableProperty.SuperType == SuperType.SuperLong));
        }

        public virtual void Appear(float delay)
        {
            if (!IsShow)
            {
                return;
            }

            IsAppeared = true;

            // With delay 0.1 the scale-up starts after 0.25 s and ends at 0.45 s.
            _transform.DOScale(1f, 0.2f).SetDelay(0.15f + delay).SetEase(Ease.OutBack);
        }

        public virtual void Dissapear(float delay)
        {
            // Unlike Appear, this does not check IsShow.
            IsAppeared = false;

            _transform.DOScale(0f, 0.2f).SetDelay(0.15f + delay).SetEase(Ease.OutSine);
        }

        public void Show(bool value, bool isAnimation = true)
        {
            if (IsShow == value)
            {
                return;
            }

            IsShow = value;

            // Without animation only the flag changes; the current scale is left as it is.
            if (!isAnimation)
            {
                return;
            }

            if (IsShow)
            {
                _transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);
            }
            else
            {
                _transform.DOScale(0, 0.2f).SetEase(Ease.InCubic);
            }
        }

        private void Initialize(ItemCoords coords, Transform parent)
        {
            // The base InitializeComponents sets this flag, so an override must call it or its
            // setup runs again on every Initialize.
            if (!_isComponentsInitialized)
            {
                InitializeComponents();
            }

            if (_transform == null)
            {
                _transform = GetComponent<Transform>();
            }

            // Parent is set before the position because both callers then assign localPosition,
            // which is relative to this new parent.
            _transform.parent = parent;

            Coords = coords;
        }

        protected IItemProperty GetProperty(ItemProperty property)
        {
            if (!_properties.ContainsKey((int) property))
            {
                return null;
            }

            return _properties[(int) property];
        }

        protected virtual void InitializeComponents()
        {
            _isComponentsInitialized = true;
        }
    }
}
