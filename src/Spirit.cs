/*
 * Colored, movable item that carries a move counter from SpiritData and shows it on a text mesh.
 * Move with coordinates spends one move, tweens the item to its new cell, and refreshes the
 * sprite, counter and glow before invoking the caller's callback. Collect plays a per-color death
 * animation while fading the sprite out. When that animation completes, the visuals are restored,
 * task and release events are published and the stored callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class Spirit : BaseItem, IColorable, IItemProperty, IMixerable, IMovable
{
    #region serializeded fields

    [SerializeField]
    private tk2dSprite _sprite;

    [SerializeField]
    private TextMeshController _counter;

    [SerializeField]
    private tk2dSpriteAnimator _deathAnimator;

    #endregion


    #region backing fields

    private IColorComponent _colorComponent;
    private IMoveComponent _moveComponent;

    /// <summary>
    /// The same SpiritData object passed to Initialize, so Move's decrement changes Moves on the
    /// data itself.
    /// </summary>
    private SpiritData _data;
    /// <summary>
    /// Set by Collect and invoked from OnDeathAnimationFinished once the death clip ends.
    /// </summary>
    private Action _callback;

    #endregion
    

    #region fields

    [SerializeField]
    List<GraphicsData> _graphicsData = new List<GraphicsData>();

    #endregion


    #region IMovable impelementation

    /// <summary>
    /// Calls made through IMovable reach this explicit implementation rather than the public
    /// Move(MoveInfo) below; both forward to the move component.
    /// </summary>
    void IMovable.Move(MoveInfo moveInfo)
    {
        _moveComponent.Move(moveInfo);
    }

    public int Moves
    {
        get
        {
            return _data.Moves;
        }
    }

    #endregion
   

    #region overrided methods

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);

        // Assigned before SetColor because SetColor refreshes graphics, which reads _data.Moves.
        _data = data as SpiritData;

        SetColor(_data.Color);
    }

    public override void Damage()
    {
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, false));
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, false));        
    }

    #endregion


    #region methods

    public void Move(ItemCoords coords, Action<Spirit, ItemCoords> callback)
    {
        // Decremented before the move starts, while the counter text updates only after the 0.27
        // second tween: a spirit with 3 moves left shows 2 on arrival.
        _data.Moves--;

        StartCoroutine(MoveCoroutine(coords, callback));
    }

    public void Collect(Action callback)
    {
        _callback = callback;

        // Assigned rather than added, so it replaces any handler already set on the animator.
        _deathAnimator.AnimationCompleted = OnDeathAnimationFinished;

        _counter.gameObject.SetActive(false);
        _deathAnimator.gameObject.SetActive(true);
        // The clip is chosen by _data.Color, not by the component's Color, so a later SetColor
        // does not change which death clip plays.
        _deathAnimator.Play(_graphicsData.FirstOrDefault(c => c.Color == _data.Color).DeathAnimationName);

        DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0, 0.5f).SetEase(Ease.InOutCubic);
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
        RefreshGraphics();
    }

    #endregion


    #region private methods

    private void OnDeathAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        animator.gameObject.SetActive(false);
        _counter.gameObject.SetActive(true);
        _sprite.color = new Color(1, 1, 1, 1);

        EventPublisher.Publish(new Events.GameEvents.CheckTask(this, true));
        // ReleaseItem is sent with zero delay because the death animation has already finished.
        EventPublisher.Publish(new Events.GameEvents.ReleaseItem(this, 0f));
        _callback();
    }

    private IEnumerator MoveCoroutine(ItemCoords coords, Action<Spirit, ItemCoords> callback)
    {
        var targetPosition = _positionHelper.GetLocalPosition(coords, ItemType.Spirit);
        _transform.DOLocalMove(targetPosition, 0.27f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.27f);

        RefreshGraphics();
        callback(this, coords);
    }

    private void RefreshGraphics()
    {
        _sprite.SetSprite(GetSpriteName(Color));
        _counter.SetText(_data.Moves.ToString());
        // Each color entry has its own glow object; only the entry matching the current color
        // stays active, and every other one is switched off.
        _graphicsData.ForEach(c => c.Glow.SetActive(c.Color == Color));
    }

    protected override void InitializeComponents()
    {
        base.InitializeComponents();

        _colorComponent = GetComponent<DefaultColorComponent>(); 

        _moveComponent = GetComponent<DefaultMoveComponent>();
        _moveComponent.Initialize();       
        
        _properties = new Dictionary<ItemProperty, IItemProperty>()
        {
            { ItemProperty.Colorable, gameObject.GetInterface<IColorable>() },          
            { ItemProperty.Mixerable, gameObject.GetInterface<IMixerable>() },            
            { ItemProperty.Movable, gameObject.GetInterface<IMovable>() }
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
        public GameObject Glow;
        public string DeathAnimationName;
    }

    #endregion
}
