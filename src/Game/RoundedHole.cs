/*
 * Behaves like Hole: both damage paths only fire the damaged signal with false and 0, and
 * Initialize adds nothing beyond the base initialization.
 */
using System.Runtime.CompilerServices;

namespace Game
{
    public class RoundedHole : BaseItem
    {
        public RoundedHole()
        {
        }

        public override void Damage()
        {
            _itemDamagedSignal.Fire(this, false, 0f);
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false, 0);
        }
        
        public override void Initialize(ItemCoords coords, BaseItemData data, UnityEngine.Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
        }
    }
}
