/*
 * A hole that survives both kinds of damage, reporting each through the damaged signal with false.
 */
namespace Game_Legacy
{
	public class Hole : BaseItem
	{

		public Hole() { }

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
