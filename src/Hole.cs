/*
 * A field item that answers both direct and neighbouring damage only by publishing an ItemDamaged
 * event.
 */
using Events;

public class Hole : BaseItem
{
	public Hole()
	{

	}

	public override void Damage()
	{
		EventPublisher.Publish(new GameEvents.ItemDamaged(this, false, 0f));
	}

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new GameEvents.ItemDamaged(this, false, 0f));
    }
}
