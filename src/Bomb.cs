/*
 * Represents a bomb tile on the field: a colored, movable, selectable item that carries a
 * countdown shown as text. Initialization casts the item data to BombData, which holds the color
 * and the timer. It then applies the color, the timer text and a Simple super type before drawing
 * the sprite. Most interface members forward to components fetched in InitializeComponents, and
 * damage is reported through EventPublisher events.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

public class Bomb : BaseItem,
    IColorable, IHintable, IItemProperty, IMixerable, IMovable, ISelectable, ISuperable, ITargetable
{
    [Inject] private IExplosionsPool _explosionsFactory;

    [SerializeField] private tk2dSprite _sprite;
    [SerializeField] private TextMeshController _timer;
    [SerializeField] private Animation _timerAnimation;

    private IMoveComponent _moveComponent;
    private IColorComponent _colorComponent;
    private ISelectComponent _selectComponent;
    private ISuperComponent _superComponent;
    private ITargetComponent _targetComponent;
    private IHintComponent _hintComponent;

    private BombData _bombData;

    /// <summary>
    /// Maps each item color to a sprite name. The lookup takes the first entry with a matching
    /// color, so a duplicated color uses its earliest entry.
    /// </summary>
    [SerializeField] private List<GraphicsData> _graphicsData = new List<GraphicsData>();
    [System.Serializable]
    private class GraphicsData
    {
        public ItemColor Color;
        public string SpriteName;
    }

    /// <summary>
    /// Explicit IMixerable implementation that forwards to the same move component as the public
    /// Move.
    /// </summary>
    void IMixerable.Move(MoveInfo moveInfo)
    {
        _moveComponent.Move(moveInfo);
    }

    /// <summary>
    /// Reads the BombData set in Initialize, so it only has a value after initialization.
    /// </summary>
    public int Timer { get { return _bombData.Timer; } }

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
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
        // Only the Default source spawns an explosion through the pool; any other source skips it.
        switch (_damageSource)
        {
            case DamageSource.Default:
                _explosionsFactory.CreateExplosion(this);
                break;
        }

        // Resetting the source here means the next Damage call explodes unless a different source
        // is set before it.
        _damageSource = DamageSource.Default;
        // The true flag marks direct damage; DamageAsNear publishes the same event with false.
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, true));

        // A task check is reported only while the bomb still has the Simple super type.
        if (SuperType == SuperType.Simple)
            EventPublisher.Publish(new Events.GameEvents.CheckTask(this, true));
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, false));
    }

    public void DecreaseTimer()
    {
        // Each step updates the text and plays the tick animation, for example 3 becomes 2 with
        // one tick.
        _bombData.Timer--;
        _timer.SetText(_bombData.Timer.ToString());
        _timerAnimation.Play("TileBombTickAnimation");
    }

    public void IncreaseTimer(int value)
    {
        // Adds the given amount without the tick animation, for example a timer of 2 plus 3 shows
        // 5.
        _bombData.Timer += value;
        _timer.SetText(_bombData.Timer.ToString());
    }

    public void Move(MoveInfo moveInfo)
    {
        _moveComponent.Move(moveInfo);
    }

    public bool CanMakeCombination { get { return _colorComponent.CanMakeCombination; } }
    public bool CanBeDestroyedInCombination { get { return _colorComponent.CanBeDestroyedInCombination; } }
    public ItemColor Color { get { return _colorComponent.Color; } }
    public void SetColor(ItemColor color)
    {
        _colorComponent.SetColor(color);
        // Redrawing here keeps the sprite in step with the new color.
        RefreshGraphics();
    }

    public void Select(bool value)
    {
        _selectComponent.Select(value);
    }

    public SuperType SuperType { get { return _superComponent.SuperType; } }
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

    private void Initialize(BaseItemData data)
    {
        // The data is expected to be a BombData; its color and timer drive all the state set
        // below.
        _bombData = data as BombData;

        // SetColor already redraws once; the later RefreshGraphics after SetSuperType lets the
        // super component draw with the type just set.
        SetColor(_bombData.Color);
        _timer.SetText(_bombData.Timer.ToString());
        SetSuperType(SuperType.Simple, SuperTypeSetReason.Initialize);

        RefreshGraphics();
    }

    private void RefreshGraphics()
    {
        _sprite.SetSprite(GetSpriteName(Color));
        _superComponent.RefreshGraphics();
    }

    protected override void InitializeComponents()
    {
        base.InitializeComponents();

        // The move, select, super and target components get Initialize called; the color and hint
        // components are only fetched.
        _moveComponent = GetComponent<DefaultMoveComponent>();
        _moveComponent.Initialize();

        _colorComponent = GetComponent<DefaultColorComponent>();

        _selectComponent = GetComponent<DefaultSelectComponent>();
        _selectComponent.Initialize();

        _superComponent = GetComponent<DefaultSuperComponent>();
        _superComponent.Initialize();

        _targetComponent = GetComponent<DefaultTargetComponent>();
        _targetComponent.Initialize();

        _hintComponent = GetComponent<DefaultHintComponent>();

        // Lets callers query this item by ItemProperty, covering the seven capabilities the class
        // implements besides IItemProperty.
        _properties = new Dictionary<ItemProperty, IItemProperty>()
        {
            {ItemProperty.Movable, gameObject.GetInterface<IMovable>()},
            {ItemProperty.Colorable, gameObject.GetInterface<IColorable>()},
            {ItemProperty.Selectable, gameObject.GetInterface<ISelectable>()},
            {ItemProperty.Superable, gameObject.GetInterface<ISuperable>()},
            {ItemProperty.Targetable, gameObject.GetInterface<ITargetable>()},
            {ItemProperty.Hintable, gameObject.GetInterface<IHintable>()},
            {ItemProperty.Mixerable, gameObject.GetInterface<IMixerable>()},
        };
    }

    private string GetSpriteName(ItemColor color)
    {
        return _graphicsData.FirstOrDefault(c => c.Color == color).SpriteName;
    }
}
