/*
 * Board item that can join color combinations and can be moved, selected, hinted, flared, targeted
 * and made super. Each of those calls is forwarded to a component found on the same GameObject in
 * InitializeComponents. Initialize reads the color from OwlData, sets the Simple super type and
 * plays the jump-in effect. Jump moves the owl to new coordinates by fading it out, snapping the
 * transform and fading it back in, then runs the caller's callback. Damage publishes board events
 * and, while the owl is still Simple, plays the destroy sound and reports task progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class Owl : BaseItem, IColorable, IFlareable, IHintable, IItemProperty, IMovable, ISelectable, ISuperable, ITargetable
{
    #region serializeded fields

    /// <summary>
    /// Injected by Zenject; Damage uses it to spawn the explosion effect when the damage source is
    /// the default one.
    /// </summary>
    [Inject]
    private IExplosionsPool _explosionsFactory;

    /// <summary>
    /// Main item sprite; RefreshGraphics swaps its sprite name by color and the jump coroutines
    /// tween its alpha.
    /// </summary>
    [SerializeField]
    private tk2dSprite _sprite;
    /// <summary>
    /// Plays the OwlOut and OwlIn clips; its GameObject is switched on only for the length of a
    /// jump effect.
    /// </summary>
    [SerializeField]
    private tk2dSpriteAnimator _inOutAnimator;
    
    #endregion


    #region backing fields

    private IMoveComponent _moveComponent;
    private IColorComponent _colorComponent;
    private ISelectComponent _selectComponent;
    private ISuperComponent _superComponent;
    private IFlareComponent _flareComponent;
    private ITargetComponent _targetComponent;
    private IHintComponent _hintComponent;

    #endregion


    #region fields

    /// <summary>
    /// Per-color sprite names set in the inspector; every color the owl can take needs an entry,
    /// because GetSpriteName reads SpriteName straight off the FirstOrDefault result.
    /// </summary>
    [SerializeField]
    private List<GraphicsData> _graphicsData = new List<GraphicsData>();

    #endregion


    #region overrided methods

    /// <summary>
    /// Base setup runs first, then the OwlData-specific setup; the move sound plays only when the
    /// item is created at runtime, not for other initialization types.
    /// </summary>
    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);

        Initialize(data);

        if (initializationType == ItemInitializationType.AtRuntime)
        {
            SoundController.Play(SoundType.OwlMove);
        }
    }
    
    public override void Damage()
    {
        // Only DamageSource.Default spawns an explosion here; any other source falls through with
        // no effect.
        switch (_damageSource)
        {
            case DamageSource.Default:
                _explosionsFactory.CreateExplosion(this);
                break;
        }
        
        // Resetting here means a later Damage call starts from the default source again, unless
        // the source is set anew before then.
        _damageSource = DamageSource.Default;

        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, true));

        // The destroy sound and task check fire only while the super type is Simple; a super owl
        // still publishes ItemDamaged but skips both.
        if (SuperType == SuperType.Simple)
        {
            SoundController.Play(SoundType.OwlDestroy);
            EventPublisher.Publish(new Events.GameEvents.CheckTask(this, true));
        }
    }

    /// <summary>
    /// Neighbouring damage only reports ItemDamaged with a false flag, unlike the true flag sent by
    /// Damage.
    /// </summary>
    public override void DamageAsNear()
    {
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, false));        
    }

    #endregion


    #region methods

    /// <summary>
    /// Starts the fade-out, reposition, fade-in sequence; the callback runs about 1.5 seconds
    /// later, once the 0.75 second waits in JumpOut and JumpIn have both passed.
    /// </summary>
    public void Jump(ItemCoords coords, Action callback)
    {
        StartCoroutine(JumpCoroutine(coords, callback));
    }

    #endregion


    #region IMovable impelementation

    public void Move(MoveInfo moveInfo)
    {
        _moveComponent.Move(moveInfo);
    }

    #endregion

    
    #region IColorable impelementation

    public bool CanMakeCombination
    {
        get
        {
            return _colorComponent.CanMakeCombination;
        }
    }

    public bool CanBeDestroyedInCombination
    {
        get
        {
            return _colorComponent.CanBeDestroyedInCombination;
        }
    }

    public ItemColor Color
    {
        get
        {
            return _colorComponent.Color;
        }
    }

    public void SetColor(ItemColor color)
    {
        _colorComponent.SetColor(color);
        // Refreshing after the component stores the color keeps the sprite and the super-type
        // graphics in step with Color.
        RefreshGraphics();
    }

    #endregion


    #region ISelectable impelementation

    public void Select(bool value)
    {
        _selectComponent.Select(value);
    }

    #endregion


    #region ISuperable impelementation

    public SuperType SuperType
    {
        get
        {
            return _superComponent.SuperType;
        }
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

    #endregion


    #region IFlareable impelementation

    public void Flare()
    {
        _flareComponent.Flare();
    }

    #endregion


    #region IHintable impelementation

    public void StartHint()
    {
        _hintComponent.StartHint();
    }

    public void StopHint()
    {
        _hintComponent.StopHint();
    }

    #endregion


    #region private methods

    /// <summary>
    /// Order matters: the transform is moved only after the owl has faded out, so the jump to new
    /// coordinates happens while it is invisible.
    /// </summary>
    private IEnumerator JumpCoroutine(ItemCoords coords, Action callback)
    {
        SoundController.Play(SoundType.OwlMove);

        yield return StartCoroutine(JumpOut());

        _transform.localPosition = _positionHelper.GetLocalPosition(coords, ItemType);

        yield return StartCoroutine(JumpIn()); 

        callback();
    }

    private IEnumerator JumpOut()
    {
        _inOutAnimator.gameObject.SetActive(true);
        _inOutAnimator.Stop();
        _inOutAnimator.Play("OwlOut");

        // Fades alpha to 0 over 0.4 seconds, and the coroutine then waits 0.75 seconds, longer
        // than the fade itself.
        DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0, 0.4f).SetEase(Ease.InOutCubic);
        yield return new WaitForSeconds(0.75f);
    }

    private IEnumerator JumpIn()
    {
        _inOutAnimator.gameObject.SetActive(true);
        _inOutAnimator.Stop();
        _inOutAnimator.Play("OwlIn");

        // Alpha is forced to 0 first so the fade-in always starts from invisible, even when no
        // JumpOut ran before it, as in Initialize.
        _sprite.color = new Color(1, 1, 1, 0);
        DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 1, 0.4f).SetEase(Ease.InOutCubic);
        yield return new WaitForSeconds(0.75f);

        _inOutAnimator.gameObject.SetActive(false);

        // Each completed jump-in, including the one started by Initialize, ends with a flare.
        Flare();
    }

    private void Initialize(BaseItemData data)
    {
        // data must be an OwlData; any other type makes the cast null and the next line throws.
        var owlData = data as OwlData;
        SetColor(owlData.Color);
        SetSuperType(SuperType.Simple, SuperTypeSetReason.Initialize);

        // SetColor already refreshed once, but before SetSuperType ran; this second refresh lets
        // the super component draw the Simple state.
        RefreshGraphics();
        // Unlike the move sound, the jump-in effect plays for every initialization type.
        StartCoroutine(JumpIn());
    }

    private void RefreshGraphics()
    {
        _sprite.SetSprite(GetSpriteName(Color));
        _superComponent.RefreshGraphics();
    }

    /// <summary>
    /// Fetches each concrete component and initializes the ones that need it. It then registers
    /// this item under every ItemProperty it supports, so callers can query it by property.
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

        _properties = new Dictionary<ItemProperty, IItemProperty>()
        {
            { ItemProperty.Movable, gameObject.GetInterface<IMovable>() },
            { ItemProperty.Colorable, gameObject.GetInterface<IColorable>() },
            { ItemProperty.Selectable, gameObject.GetInterface<ISelectable>() },
            { ItemProperty.Superable, gameObject.GetInterface<ISuperable>() },
            { ItemProperty.Flareable, gameObject.GetInterface<IFlareable>() },
            { ItemProperty.Targetable, gameObject.GetInterface<ITargetable>()},
            { ItemProperty.Hintable, gameObject.GetInterface<IHintable>() }
        };
    }

    private string GetSpriteName(ItemColor color)
    {
        return _graphicsData.FirstOrDefault(c => c.Color == color).SpriteName;
    }

    #endregion


    #region GraphicsData

    [Serializable]
    private class GraphicsData
    {
        public ItemColor Color;
        public string SpriteName;
    }

    #endregion
}
