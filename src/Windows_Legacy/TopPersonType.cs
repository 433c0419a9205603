/*
 * Top person kinds: Player (0), Friend (1) or Dummy (2).
 */
namespace Windows_Legacy
{
	public enum TopPersonType
	{
		Player,
		Friend,
		Dummy
	}
}
