/*
 * A board item that never breaks: both Damage and DamageAsNear only fire the damaged signal with
 * false and 0.
 */
using System.Runtime.CompilerServices;

namespace Game
{
    public class Hole : BaseItem
    {
        public Hole()
        {
        }

        public override void Damage()
        {
            _itemDamagedSignal.Fire(this, false, 0f);
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false, 0f);
        }
    }
}
