/*
 * Field hole item whose direct and nearby damage both only publish an ItemDamagedEvent for itself,
 * with no animation or sound.
 */
using Mitaro.TreasureHunters.Game.Field.Events;

namespace Mitaro.TreasureHunters.Game
{
    public class Hole : BaseItem
    {
        public override void Damage()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this));
        }

        public override void DamageAsNear()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this));
        }
    }
}
