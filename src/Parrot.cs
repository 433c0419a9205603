/*
 * Colored board item that can be targeted and collected but not moved or selected. Damage only
 * counts hits in ReceivedDamageCount and publishes ItemDamaged. Collecting is a separate call that
 * reports the task, releases the item and plays a Spine destroy animation in place of the sprite.
 * SetColor keeps the component color, the skeleton asset and the sprite name in step. Jump
 * repositions the parrot between fade-out and fade-in effects, then invokes the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class Parrot : BaseItem, IColorable, IItemProperty, ITargetable
{
    #region serializeded fields
   
    /// <summary>
    /// Spine skeleton shown only during the collect animation; the static sprite is hidden for that
    /// time.
    /// </summary>
    [SerializeField]
    private SkeletonAnimation _skeletonAnimator;

    [SerializeField]
    private tk2dSprite _sprite;
    [SerializeField]
    private tk2dSpriteAnimator _inOutAnimator;
    
    #endregion


    #region backing fields

    private IColorComponent _colorComponent;
    private ITargetComponent _targetComponent;

    #endregion


    #region fields

    /// <summary>
    /// Maps each color to its Spine skeleton asset; SetColor reads Data off the matching entry, so
    /// each color used needs one.
    /// </summary>
    [SerializeField]
    private List<GraphicsData> _graphicsData = new List<GraphicsData>();

    #endregion


    #region properties

    /// <summary>
    /// Counts Damage calls since the last Initialize.
    /// </summary>
    public int ReceivedDamageCount { get; set; }
    public bool IsCollectable { get; set; }
  
    #endregion
  
  
    #region overrided methods

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);

        var parrotData = data as ParrotData;
        SetColor(parrotData.Color);

        // Both values are reset on every Initialize, so a reinitialized parrot starts with no hits
        // counted and not collectable.
        ReceivedDamageCount = 0;
        IsCollectable = false;

        _sprite.gameObject.SetActive(true);
        _skeletonAnimator.gameObject.SetActive(false);

        // Only runtime-created parrots play the jump-in effect; others appear at once with the
        // sprite visible.
        if (initializationType == ItemInitializationType.AtRuntime)
        {
            StartCoroutine(JumpIn());
        }
    }

    public override void Damage()
    {
        ReceivedDamageCount++;

        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, false));
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, false));        
    }

    #endregion


    #region methods

    public void Collect()
    {
        StartCoroutine(CollectCoroutine());
    }

    public void Jump(ItemCoords coords, Action callback)
    {
        StartCoroutine(JumpCoroutine(coords, callback));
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

        // The lookup uses the color the component now holds rather than the argument, so the
        // skeleton and sprite match what Color reports.
        var skeletonData = _graphicsData.FirstOrDefault(c => c.Color == _colorComponent.Color).Data;
        _skeletonAnimator.skeletonDataAsset = skeletonData;
        _sprite.SetSprite(GetSpriteNameForColor(_colorComponent.Color));
    }

    #endregion


    #region private methods
    
    /// <summary>
    /// ReleaseItem carries the 1.867 second animation length, and the coroutine waits the same time
    /// before restoring the sprite and hiding the skeleton.
    /// </summary>
    private IEnumerator CollectCoroutine()
    {
        const float animationDuration = 1.867f;

        EventPublisher.Publish(new Events.GameEvents.CheckTask(this, true));
        EventPublisher.Publish(new Events.GameEvents.ReleaseItem(this, animationDuration));
        
        _sprite.gameObject.SetActive(false);

        _skeletonAnimator.gameObject.SetActive(true);
        // Track 0 with looping off, so the Destroy clip plays once.
        _skeletonAnimator.state.SetAnimation(0, "Destroy", false);
        yield return new WaitForSeconds(animationDuration);

        _sprite.gameObject.SetActive(true);
        _skeletonAnimator.gameObject.SetActive(false);
    }

    private string GetSpriteNameForColor(ItemColor color)
    {
        // Builds the sprite name from the enum text in lower case; an enum value named Red would
        // give parrot_red.
        return "parrot_" + color.ToString().ToLower();
    }


    /// <summary>
    /// The callback runs only after both the jump-out and jump-in waits, 1.5 seconds in all.
    /// </summary>
    private IEnumerator JumpCoroutine(ItemCoords coords, Action callback)
    {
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

        DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0, 0.4f).SetEase(Ease.InOutCubic);
        yield return new WaitForSeconds(0.75f);
    }

    private IEnumerator JumpIn()
    {
        _inOutAnimator.gameObject.SetActive(true);
        _inOutAnimator.Stop();
        _inOutAnimator.Play("OwlIn");

        // Alpha starts at 0, so the 0.4 second fade to 1 begins from invisible whether or not
        // JumpOut ran first.
        _sprite.color = new Color(1, 1, 1, 0);
        DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 1, 0.4f).SetEase(Ease.InOutCubic);
        yield return new WaitForSeconds(0.75f);

        _inOutAnimator.gameObject.SetActive(false);
    }

    /// <summary>
    /// Registers only the Colorable and Targetable properties; the color component is fetched
    /// without an Initialize call.
    /// </summary>
    protected override void InitializeComponents()
    {
        base.InitializeComponents();

        _colorComponent = GetComponent<DefaultColorComponent>();            

        _targetComponent = GetComponent<DefaultTargetComponent>();
        _targetComponent.Initialize();

        _properties = new Dictionary<ItemProperty, IItemProperty>()
        {
            { ItemProperty.Colorable, gameObject.GetInterface<IColorable>() },
            { ItemProperty.Targetable, gameObject.GetInterface<ITargetable>()},            
        };
    }
    #endregion


    #region GraphicsData

    [Serializable]
    private class GraphicsData
    {
        public ItemColor Color;
        public SkeletonDataAsset Data;
    }
    #endregion
}
