/*
 * An item that can be moved, selected and hinted. Its damage only publishes ItemDamaged events,
 * and collecting it publishes a task check and then a release request. InitializeComponents wires
 * the move, select and hint components and maps item properties to interfaces found on the
 * GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class DownItem : BaseItem, IMovable, ISelectable, IHintable
{
    IMoveComponent _moveComponent;
    ISelectComponent _selectComponent;
    IHintComponent _hintComponent;

    /// <summary>
    /// Both kinds of damage only publish ItemDamaged; the item keeps no damage state here.
    /// </summary>
    public override void Damage()
    {
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this));
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this));
    }

    /// <summary>
    /// Both initialize overrides only forward to the base class.
    /// </summary>
    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);
    }

    public override void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent, Vector3 position)
    {
		base.InitializeWithPosition(coords, data, parent, position);
    }

    public void Collect()
    {
        SoundController.Play(SoundType.DownItemDestroy);
        // The task check event is published before the release event.
        EventPublisher.Publish(new Events.GameEvents.CheckTask(this));
        EventPublisher.Publish(new Events.GameEvents.ReleaseItem(this));
    }

    public void StartHint()
    {
        _hintComponent.StartHint();
    }

    public void StopHint()
    {
        _hintComponent.StopHint();
    }

    public void Select(bool value)
    {
        _selectComponent.Select(value);
    }

    public void Move(MoveInfo moveInfo)
    {
        _moveComponent.Move(moveInfo);
    }

    protected override void InitializeComponents()
    {
        base.InitializeComponents();
        _moveComponent = GetComponent<DefaultMoveComponent>();
        _moveComponent.Initialize();

        _selectComponent = GetComponent<DefaultSelectComponent>();
        _selectComponent.Initialize();

        // Unlike the move and select components, the hint component is not initialized here.
        _hintComponent = GetComponent<DefaultHintComponent>();

        // Targetable is looked up on the GameObject, since DownItem itself does not implement
        // ITargetable.
        _properties = new Dictionary<ItemProperty, IItemProperty>()
        {
            { ItemProperty.Movable, gameObject.GetInterface<IMovable>() },
            { ItemProperty.Selectable, gameObject.GetInterface<ISelectable>() },
            { ItemProperty.Targetable, gameObject.GetInterface<ITargetable>() },
            { ItemProperty.Hintable, gameObject.GetInterface<IHintable>() },
        };
    }
}
