/*
 * Standard coloured board piece. It passes each capability (moving, colour, selection, super type,
 * flare, targeting and hints) to a component taken from its own game object. InitializeComponents
 * fetches and initialises those components and maps each item property to the object's
 * implementation of the matching interface. Initialization reads colour and super type from
 * TileData, then picks the sprite for the colour from a table. Damage shows a pooled explosion
 * unless the item was marked as part of an animated combination, then publishes immediate damage
 * and a task check; nearby damage only publishes the damage event.
 */
using System.Collections.Generic;
using System.Linq;
using Zenject;
using Events.GameEvents;
using UnityEngine;
using DG.Tweening;
using Color = UnityEngine.Color;

public class Tile : BaseItem, IColorable, IFlareable, IHintable, IMixerable, IMovable, ISelectable, ISuperable, ITargetable
{
    /// <summary>
    /// Injected by Zenject and used only for the default damage explosion.
    /// </summary>
    [Inject] private IExplosionsPool _explosionsFactory;
	
    [SerializeField] private tk2dSprite _sprite;
    private IMoveComponent		_moveComponent;
    private IColorComponent		_colorComponent;
    private ISelectComponent	_selectComponent;
    private ISuperComponent		_superComponent;
    private IFlareComponent		_flareComponent;
    private ITargetComponent	_targetComponent;
    private IHintComponent		_hintComponent;

    /// <summary>
    /// Serialized table linking each colour to its sprite name; GetSpriteName searches it on each
    /// graphics refresh.
    /// </summary>
    [SerializeField] private List<GraphicsData> _graphicsData = new List<GraphicsData>();

    void IMovable.Move (MoveInfo moveInfo)
    {
        _moveComponent.Move(moveInfo);
    }

    /// <summary>
    /// Mixer moves and normal moves go to the same move component, so both behave alike.
    /// </summary>
    void IMixerable.Move(MoveInfo moveInfo)
    {
        _moveComponent.Move(moveInfo);
    }

    public override void Initialize (ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);
        // Tile-specific setup runs after the base initialisation with the data given.
        Initialize(data);
    }

	public override void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent, Vector3 position)
	{
		base.InitializeWithPosition(coords, data, parent, position);
		Initialize(data);
		
		// The tile starts fully transparent and fades to opaque over 0.1 seconds, so tiles placed
		// at an explicit position appear gradually.
		_sprite.color = new Color(1, 1, 1, 0);
		DOTween.ToAlpha(()=> _sprite.color, x=> _sprite.color = x, 1, 0.1f);
	}

	public override void Damage()
    {
	    // Only the default source shows the pooled explosion; PartOfAnimatedCombination, set by
	    // the move-to-centre pattern, shows none.
	    switch (_damageSource)
	    {
		    case DamageSource.Default:
			    _explosionsFactory.CreateExplosion(this);
			    break;
	    }
	    
	    // Resetting the source makes later damage show the default explosion again.
	    _damageSource = DamageSource.Default;
        // Published with immediately: true, unlike DamageAsNear, which uses the argument's
        // default.
        EventPublisher.Publish(new ItemDamaged(this, immediately: true));
        EventPublisher.Publish(new CheckTask(this));
    }

    /// <summary>
    /// Nearby damage only publishes ItemDamaged: no explosion, no task check and no change to the
    /// damage source.
    /// </summary>
    public override void DamageAsNear()
    {
        EventPublisher.Publish(new ItemDamaged(this));
    }

    #region IColorable

    public bool CanMakeCombination				{ get { return _colorComponent.CanMakeCombination; } }
    public bool CanBeDestroyedInCombination		{ get { return _colorComponent.CanBeDestroyedInCombination; } }
    public ItemColor Color						{ get { return _colorComponent.Color; } }

    public void SetColor(ItemColor color)
    {
        _colorComponent.SetColor(color);
		// The sprite name depends on the colour, so each colour change redraws the tile.
		RefreshGraphics();
    }

    #endregion

    public void Select (bool value)
    {
        _selectComponent.Select(value);
    }

    #region ISuperable

    public SuperType SuperType { get { return _superComponent.SuperType; } }

    public void SetSuperType(SuperType superType, SuperTypeSetReason setReason)
    {
        _superComponent.SetSuperType(superType, setReason);
    }

    public void AnimateSuperLongExplosion ()
    {
        _superComponent.AnimateSuperLongExplosion();
    }

	public void AnimateTwoSuperLongCombination(BaseItem secondItem)
	{
		_superComponent.AnimateTwoSuperLongCombination(secondItem);
	}

	#endregion

    #region IFlareable

    public void Flare ()
    {
        _flareComponent.Flare();
    }

    #endregion

    #region IHintable

    public void StartHint ()
    {
        _hintComponent.StartHint();
    }

    public void StopHint ()
    {
        _hintComponent.StopHint();
    }

    #endregion

    private void Initialize (BaseItemData data)
    {
        TileData tileData = data as TileData;

        SetColor(tileData.Color);
        // SetColor has already redrawn the tile; after the super type is set, graphics are
        // refreshed again so the super component reflects the new type.
        SetSuperType(tileData.SuperType, SuperTypeSetReason.Initialize);

		RefreshGraphics();
    }

    private void RefreshGraphics ()
    {
		// If no table entry matches the colour, FirstOrDefault returns null and reading SpriteName
		// throws.
		_sprite.SetSprite(GetSpriteName(Color));
        _superComponent.RefreshGraphics();
    }

    protected override void InitializeComponents()
    {
        base.InitializeComponents();

        // Components are fetched by concrete class from this object; if one is missing,
        // GetComponent returns null and the Initialize call after it throws.
        _moveComponent = GetComponent<DefaultMoveComponent>();
        _moveComponent.Initialize();

        _colorComponent		= GetComponent<DefaultColorComponent>();
        _selectComponent	= GetComponent<DefaultSelectComponent>();
        _selectComponent.Initialize();

        _superComponent		= GetComponent<DefaultSuperComponent>();
        _superComponent.Initialize();

        _flareComponent = GetComponent<ColoredFlareComponent>();
        _flareComponent.Initialize();

        _targetComponent	= GetComponent<DefaultTargetComponent>();
        _targetComponent.Initialize();

        _hintComponent = GetComponent<DefaultHintComponent>();


        // Registers eight properties, one for each interface the tile implements, each resolved
        // from the game object.
        _properties = new Dictionary<ItemProperty, IItemProperty>()
        {
            { ItemProperty.Movable, gameObject.GetInterface<IMovable>() },
            { ItemProperty.Colorable, gameObject.GetInterface<IColorable>() },
            { ItemProperty.Selectable, gameObject.GetInterface<ISelectable>() },
            { ItemProperty.Superable, gameObject.GetInterface<ISuperable>() },
            { ItemProperty.Flareable, gameObject.GetInterface<IFlareable>() },
            { ItemProperty.Targetable, gameObject.GetInterface<ITargetable>() },
            { ItemProperty.Hintable, gameObject.GetInterface<IHintable>() },
            { ItemProperty.Mixerable, gameObject.GetInterface<IMixerable>() }
        };
    }

	private string GetSpriteName(ItemColor color)
	{
		// GraphicsData is a class, so an unmatched colour yields null rather than a default entry.
		return _graphicsData.FirstOrDefault(c => c.Color == color).SpriteName;
	}
	
    /// <summary>
    /// Serializable so the colour-to-sprite table can be filled in the inspector.
    /// </summary>
    [System.Serializable]
    private class GraphicsData
    {
        public ItemColor	Color;
        public string		SpriteName;
    }
}
