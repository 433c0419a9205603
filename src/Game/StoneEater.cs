/*
 * Field item that passes its task keys to the injected StoneEaterController on Initialize; damage
 * only fires the damaged signal with false.
 */
using System.Collections.Generic;
using Game.Task;
using Zenject;

namespace Game
{
    public class StoneEater : BaseItem
    {
        [Inject]
        private readonly StoneEaterController _stoneEaterController;

        public override void Damage()
        {
            _itemDamagedSignal.Fire(this, false);
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false);
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, UnityEngine.Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);

            // Passes a copy of the list, because the controller removes tasks as it shows them;
            // the controller ignores every call after its first.
            _stoneEaterController.SetTasks(new List<string>((data as StoneEaterData).Tasks), this);
        }
    }
}
