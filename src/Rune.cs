/*
 * Movable, selectable, hintable and targetable item that is destroyed by direct damage and reports
 * task progress. After either initialization path it runs an endless idle loop that replays the
 * RuneIdle clip at random intervals. That loop is stopped when the component is disabled. Move,
 * Select and the hint calls are forwarded to components fetched in InitializeComponents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rune : BaseItem, IHintable, IItemProperty, IMovable, ISelectable, ITargetable
{
    [SerializeField]
    private tk2dSpriteAnimator _animator;

    private IMoveComponent _moveComponent;
    private ISelectComponent _selectComponent;
    private ITargetComponent _targetComponent;
    private IHintComponent _hintComponent;

    /// <summary>
    /// Handle to the running idle loop, kept so OnDisable can stop it; it stays null until one of
    /// the Initialize methods runs.
    /// </summary>
    private Coroutine _idleCoroutine;

    public override void Damage()
    {
        // Direct damage sends ItemDamaged with a true flag plus CheckTask, while neighbouring
        // damage sends only ItemDamaged with false.
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, true));
        
        EventPublisher.Publish(new Events.GameEvents.CheckTask(this, true));
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, false));
    }

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);

        _idleCoroutine = StartCoroutine(IdleAnimationCoroutine());
    }
    
    /// <summary>
    /// The positioned variant starts the idle loop too, so a rune animates whichever way it was set
    /// up.
    /// </summary>
    public override void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent, Vector3 position)
    {
        base.InitializeWithPosition(coords, data, parent, position);
      
        _idleCoroutine = StartCoroutine(IdleAnimationCoroutine());
    }

    public void Move(MoveInfo moveInfo)
    {
        _moveComponent.Move(moveInfo);
    }

    public void Select(bool value)
    {
        _selectComponent.Select(value);
    }
    
    public void StartHint()
    {
        _hintComponent.StartHint();
    }

    public void StopHint()
    {
        _hintComponent.StopHint();
    }

    protected override void InitializeComponents()
    {
        base.InitializeComponents();

        _moveComponent = GetComponent<DefaultMoveComponent>();
        _moveComponent.Initialize();

        _selectComponent = GetComponent<DefaultSelectComponent>();
        _selectComponent.Initialize();

        _targetComponent = GetComponent<DefaultTargetComponent>();
        _targetComponent.Initialize();

        _hintComponent = GetComponent<DefaultHintComponent>();

        _properties = new Dictionary<ItemProperty, IItemProperty>()
        {
            { ItemProperty.Movable, gameObject.GetInterface<IMovable>() },
            { ItemProperty.Selectable, gameObject.GetInterface<ISelectable>() },
            { ItemProperty.Targetable, gameObject.GetInterface<ITargetable>() },
            { ItemProperty.Hintable, gameObject.GetInterface<IHintable>() }
        };
    }

    private void OnDisable()
    {
        if (_idleCoroutine != null)
        {
            StopCoroutine(_idleCoroutine);
        }
    }

    private IEnumerator IdleAnimationCoroutine()
    {
        while (true)
        {
            // Random.Range with floats returns a value from 1.5 to 4 inclusive, so clips start
            // between 1.5 and 4 seconds apart.
            yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 4f));

            _animator.Play("RuneIdle");
        }
    }
}
