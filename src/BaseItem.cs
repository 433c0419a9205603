/*
 * Abstract base for board items that keeps each item's coordinates, its transform and a table of
 * capability objects keyed by ItemProperty. Both public initializers run the private Initialize,
 * which sets up components once, caches the transform, reparents the item and stores its coords,
 * and then they set the local position. The typed getters read capabilities from that table and
 * return null when an entry is absent. Show and AnimateAppearance scale the transform with
 * DOTween, and AnimateAppearance does nothing while the item is hidden.
 */
using System.Collections.Generic;

using UnityEngine;

using Zenject;

using DG.Tweening;

public abstract class BaseItem : MonoBehaviour
{
    public virtual void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        Initialize(coords, parent);
        // The position is worked out from the coords and this item's ItemType, so the injected
        // _positionHelper must already be set.
        _transform.localPosition = _positionHelper.GetLocalPosition(coords, ItemType);
    }

    public virtual void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent, Vector3 position)
    {
        Initialize(coords, parent);
        _transform.localPosition = position;
    }

    public abstract void Damage();
    public abstract void DamageAsNear();

    public bool HasProperty(ItemProperty property)
    {
        return _properties.ContainsKey(property);
    }

    /// <summary>
    /// An empty list returns true, and the loop stops at the first property that is missing.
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
    /// Each getter returns null when the property has no entry, or when its stored object does not
    /// implement the requested interface, because the cast uses as.
    /// </summary>
    public IMovable GetMovableProperty()
    {
        return GetProperty(ItemProperty.Movable) as IMovable;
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

    public void SetDamageSource(DamageSource damageSource)
    {
        _damageSource = damageSource;
    }

    public void Deactivate()
    {
        // The transform may not be cached yet if this runs before any Initialize, so it is fetched
        // here.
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
        // Tweens over 0.3 seconds to the target coords' own local position, and the callback runs
        // only when the tween completes.
        _transform.DOLocalMove(targetCoords.GetLocalPosition(), 0.3f)
                    .SetEase(Ease.InOutQuint)
                    .OnComplete(callback);
    }

    public bool CanComposeCombination()
    {
        ISuperable superProperty = GetSuperableProperty();
        // For example, a colorable item with no Superable entry returns true, a colorable
        // SuperLong item returns false, and any item that is not colorable returns false.
        return HasProperty(ItemProperty.Colorable) && (superProperty == null || superProperty.SuperType != SuperType.SuperLong);
    }

    public void AnimateAppearance(float delay)
    {
        if (!IsShow)
        {
            return;
        }

        IsAppeared = true;

        // The tween starts after 0.15 seconds plus delay, so a delay of 0.1 starts the scale-up at
        // 0.25 seconds.
        _transform.DOScale(1f, 0.2f)
                    .SetDelay(0.15f + delay)
                    .SetEase(Ease.OutBack);
    }

    public void Show(bool value, bool isAnimation = true)
    {
        if (IsShow == value) // Prevention scaling lock.
        {
            return;
        }

        IsShow = value;

        // When isAnimation is false, IsShow still changes but the scale is left as it is.
        if (!isAnimation)
        {
            return;
        }

        if (IsShow)
        {
            _transform.DOScale(1f, 0.2f)
                        .SetEase(Ease.OutBack);
        }
        else
        {
            _transform.DOScale(0f, 0.2f)
                        .SetEase(Ease.InCubic);
        }
    }

    private void Initialize(ItemCoords coords, Transform parent)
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
    protected IItemProperty GetProperty(ItemProperty property)
    {
        if (!_properties.ContainsKey(property))
        {
            return null;
        }

        return _properties[property];
    }

    protected virtual void InitializeComponents()
    {
        // Overrides must call the base method so this flag gets set; otherwise
        // InitializeComponents runs again on every Initialize.
        _isComponentsInitialized = true;
    }

    [Inject]
    protected PositionHelper _positionHelper;

    public ItemType ItemType;

    [HideInInspector]
    public ItemCoords Coords;

    [HideInInspector]
    public bool IsAppeared;

    [HideInInspector]
    public bool IsShow = true;

    protected Transform _transform;
    protected DamageSource _damageSource;

    /// <summary>
    /// Holds one capability object per property and is protected, so derived classes can add
    /// entries that the getters then read.
    /// </summary>
    protected Dictionary<ItemProperty, IItemProperty> _properties = new Dictionary<ItemProperty, IItemProperty>();
    private bool _isComponentsInitialized;
}
