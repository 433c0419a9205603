/*
 * A marker that ignores both damage kinds; MarkedItem creates and clears it.
 */
namespace Game_Legacy
{
	public class Mark : BaseItem
	{

		public Mark() { }

		public override void Damage() { }

		public override void DamageAsNear() { }
	}
}
