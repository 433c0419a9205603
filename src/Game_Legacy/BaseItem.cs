/*
 * Base component for a board item. It holds the item's model, its board coordinates and a table of
 * capability objects keyed by property id, and offers typed lookups over that table. Injected
 * signals let an item fire damage and task-completion events without knowing who listens. One of
 * the two public Initialize overloads must run before any tween or movement, because that call
 * caches the transform, sets the parent and stores the coords. Appear, Dissapear and Show animate
 * scale with DOTween and track visibility in IsShow and IsAppeared.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;
using Game_Legacy.Damage;
using Game_Legacy.Damage.Signals;
using Game_Legacy.GameField.Signals;
using Match3.Extensions;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;

namespace Game_Legacy
{
    public abstract class BaseItem : MonoBehaviour
    {
        [Inject]
        protected PositionHelper _positionHelper;

        [Inject]
        protected ItemDamagedSignal _itemDamagedSignal;

        [Inject]
        protected TryToCompleteTaskSignal _tryToCompleteTaskTrigger;

        [Inject]
        protected TryToCompleteTaskWithoutScoreSignal _tryToCompleteTaskWithoutScoreTrigger;

        public ItemId ItemId;

        [HideInInspector]
        public bool IsAppeared;

        public abstract void Damage();
        public abstract void DamageAsNear();

        [HideInInspector]
        public bool IsShow = true;

        public ItemModel ItemModel { get; private set; }

        public virtual Coords Coords
        {
            get { return _coords; }
            set { _coords = value; }
        }

        /// <summary>
        /// Keyed by the int value of ItemProperty, so each property kind has at most one entry.
        /// This class never adds entries, so HasProperty and the Get...Property methods only see
        /// what derived code stores here.
        /// </summary>
        protected Dictionary<Int32, IItemProperty> _properties = new Dictionary<int, IItemProperty>();

        protected Transform _transform;
        protected DamageSource _damageSource;

        private Coords _coords;
        private bool _isComponentsInitialized;

        /// <summary>
        /// Sets the model and runs the shared setup, then places the item at the local position
        /// PositionHelper computes from coords and ItemId. initializationType is not read in this
        /// base version.
        /// </summary>
        public virtual void Initialize(Coords coords, ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
        {
            ItemModel = itemModel;
            Initialize(coords, parent);
            _transform.localPosition = _positionHelper.GetLocalPosition(coords, ItemId); 
        }

        /// <summary>
        /// Same setup as Initialize, but the item is placed at a local position given by the caller
        /// instead of one derived from coords.
        /// </summary>
        public virtual void InitializeWithPosition(Coords coords, ItemModel itemModel, Transform parent, Vector3 position)
        {
            ItemModel = itemModel;
            Initialize(coords, parent);
            _transform.localPosition = position;
        }

        public void TryToCompleteTask()
        {
            _tryToCompleteTaskTrigger.Fire(this);
        }

        public void TryToCompleteTaskWithoutScore()
        {
            _tryToCompleteTaskWithoutScoreTrigger.Fire(this);
        }

        public bool HasProperty(ItemProperty property)
        {
            return _properties.ContainsKey((int) property);
        }

        /// <summary>
        /// An empty list returns true. Otherwise it returns false at the first missing property.
        /// </summary>
        public bool HasProperties(List<ItemProperty> properties)
        {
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
        /// Each typed getter returns null when the property is absent, and also when the stored
        /// object does not implement the expected interface, because of the as cast.
        /// </summary>
        public IMovable GetMovableProperty()
        {
            return GetProperty(ItemProperty.Movable) as IMovable;
        }

        public IWaveable GetWavableProperty()
        {
            return GetProperty(ItemProperty.Waveable) as IWaveable;
        }

        public IMixerable GetMixerableProperty()
        {
            return GetProperty(ItemProperty.Mixerable) as IMixerable;
        }

        public IColorable GetColorableProperty()
        {
            return GetProperty(ItemProperty.Colorable) as IColorable;
        }

        public ISelectable GetSelectableProperty()
        {
            return GetProperty(ItemProperty.Selectable) as ISelectable;
        }

        public ISuperable GetSuperableProperty()
        {
            return GetProperty(ItemProperty.Superable) as ISuperable;
        }

        public IFlareable GetFlareableProperty()
        {
            return GetProperty(ItemProperty.Flareable) as IFlareable;
        }

        public IHintable GetHintableProperty()
        {
            return GetProperty(ItemProperty.Hintable) as IHintable;
        }

        public IPortable GetPortableProperty()
        {
            return GetProperty(ItemProperty.Portable) as IPortable;
        }
        
        public void SetDamageSource(DamageSource damageSource)
        {
            _damageSource = damageSource;
        }

        /// <summary>
        /// The transform may not be cached yet if Deactivate runs before Initialize, so it is
        /// fetched here. World position is reset to the origin before the object is hidden.
        /// </summary>
        public void Deactivate()
        {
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

        /// <summary>
        /// Tweens the local position to the target cell over 0.3 s and then invokes callback.
        /// _transform must already be set by Initialize.
        /// </summary>
        public void MoveItemToCenterOfCombination(Coords targetCoords, TweenCallback callback)
        {
            _transform.DOLocalMove(targetCoords.GetPosition(), 0.3f)
                .SetEase(Ease.InOutQuint)
                .OnComplete(callback);
        }

        /// <summary>
        /// Items that are not colorable are excluded, and so are items whose super is SuperLong. A
        /// colorable item with no superable property qualifies.
        /// </summary>
        public bool CanComposeCombination()
        {
            var superableProperty = GetSuperableProperty();
            return HasProperty(ItemProperty.Colorable) && (superableProperty == null || superableProperty.SuperId != SuperId.SuperLong);
        }

        /// <summary>
        /// A hidden item returns early and leaves IsAppeared unchanged. The scale tween waits 0.15
        /// s plus delay; for example, delay 0.1 starts it at 0.25 s and ends it at 0.45 s.
        /// </summary>
        public virtual void Appear(float delay)
        {
            if (!IsShow)
                return;

            IsAppeared = true;

            _transform.DOScale(1f, 0.2f)
                .SetDelay(0.15f + delay)
                .SetEase(Ease.OutBack);
        }

        /// <summary>
        /// Unlike Appear, this always clears IsAppeared and shrinks the item, whatever IsShow is.
        /// </summary>
        public virtual void Dissapear(float delay)
        {
            IsAppeared = false;

            _transform.DOScale(0f, 0.2f)
                .SetDelay(0.15f + delay)
                .SetEase(Ease.OutSine);
        }

        /// <summary>
        /// Does nothing when value already matches IsShow. With isAnimation false only the flag
        /// changes and the current scale is kept.
        /// </summary>
        public void Show(bool value, bool isAnimation = true)
        {
            if (IsShow == value)
                return;

            IsShow = value;
            
            if (!isAnimation)
                return;
            
            if (IsShow)
                _transform.DOScale(1f, 0.2f)
                    .SetEase(Ease.OutBack);
            else
                _transform.DOScale(0f, 0.2f)
                    .SetEase(Ease.InCubic);
        }

        /// <summary>
        /// Components are set up first, then the transform is cached and reparented. Coords is
        /// assigned last through the virtual setter, so any override receives the new value.
        /// </summary>
        private void Initialize(Coords coords, Transform parent)
        {
            if (!_isComponentsInitialized)
            {
                InitializeComponents();
            }

            if (_transform == null)
            {
                _transform = GetComponent<Transform>();
            }

            _transform.parent = parent;

            Coords = coords;
        }

        /// <summary>
        /// Returns null for an absent property instead of letting the dictionary throw.
        /// </summary>
        protected IItemProperty GetProperty(ItemProperty property)
        {
            if (!_properties.ContainsKey((int) property))
            {
                return null;
            }

            return _properties[(int) property];
        }

        /// <summary>
        /// Overrides should call base; otherwise the flag stays false and this method runs again on
        /// every Initialize.
        /// </summary>
        protected virtual void InitializeComponents()
        {
            _isComponentsInitialized = true;
        }
    }
}
