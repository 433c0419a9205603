/*
 * Board item whose direct and neighbouring damage both only publish ItemDamaged with a false flag;
 * initialization adds nothing to the base setup.
 */
using UnityEngine;

public class RoundedHole : BaseItem
{
    public override void Damage()
    {
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, false));
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, false));
    }

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);
    }
}
