/*
 * Handles a stone-eater piece that hands its task list to an injected StoneEaterController at
 * initialization; both kinds of damage only report it as damaged.
 */
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game
{
    public class StoneEater : 
        BaseItem
    {
        [Inject]
        private readonly StoneEaterController _stoneEaterController;

        public override void Damage()
        {
            EventPublisher.Publish(new Field.Events.ItemDamagedEvent(this, false, 0));
        }

        public override void DamageAsNear()
        {
            EventPublisher.Publish(new Field.Events.ItemDamagedEvent(this, false, 0));
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
            ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);

            // The list constructor copies the task strings, so the controller gets its own list
            // rather than the data's collection. The data is expected to be a StoneEaterData.
            _stoneEaterController.SetTasks(new System.Collections.Generic.List<string>((data as StoneEaterData).Tasks), this);
        }
    }
}
