/*
 * Targetable item destroyed by direct or neighbouring damage alike: it plays a destroy clip,
 * reports task progress and publishes ItemDamaged with a 0.35 second duration.
 */
using UnityEngine;

public class Sand : BaseItem, IItemProperty, ITargetable
{
    [SerializeField]
    private tk2dSpriteAnimator _animator;
    
    private ITargetComponent _targetComponent;

    public override void Damage()
    {
        Destroy();
    }

    public override void DamageAsNear()
    {
        Destroy();
    }

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);

        _animator.Play("SandAppearance");
    }
    
    protected override void InitializeComponents()
    {
        base.InitializeComponents();

        _targetComponent = GetComponent<DefaultTargetComponent>();
        _targetComponent.Initialize();

        _properties = new System.Collections.Generic.Dictionary<ItemProperty, IItemProperty>()
        {
            { ItemProperty.Targetable, gameObject.GetInterface<ITargetable>() }
        };
    }

    /// <summary>
    /// Calls to Destroy() in this class reach this method, which plays SandDestroy and publishes
    /// events; it does not remove the GameObject itself.
    /// </summary>
    private void Destroy()
    {
        _animator.Play("SandDestroy");

        EventPublisher.Publish(new Events.GameEvents.CheckTask(this, true));

        const float damageDuration = 0.35F;
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, true, damageDuration));
    }
}
