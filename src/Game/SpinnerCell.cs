/*
 * Field item whose direct and neighbour damage both just fire the damaged signal with false.
 */
namespace Game
{
    public class SpinnerCell : BaseItem
    {
        public override void Damage()
        {
            _itemDamagedSignal.Fire(this, false);
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false);
        }
    }
}
