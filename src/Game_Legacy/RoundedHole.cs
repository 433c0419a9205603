/*
 * Board item that ignores hits, reporting each direct or neighbouring hit only as a plain false,
 * zero signal.
 */
namespace Game_Legacy
{
    public class RoundedHole : BaseItem
    {
        public override void Damage()
        {
            _itemDamagedSignal.Fire(this, false, 0);
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false, 0);
        }
    }
}
