/*
 * Handles a board piece with no visuals or state of its own: both kinds of damage only publish a
 * not-destroyed ItemDamagedEvent, and Initialize just forwards to the base class.
 */
using Mitaro.TreasureHunters.Game.Field.Events;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class RoundedHole : 
        BaseItem
    {
        public override void Damage()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this, false, 0));
        }

        public override void DamageAsNear()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this, false, 0));
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
            ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
        }
    }
}
