/*
 * Lists why a bonus is used: the default case, or for the last target.
 */
namespace Windows.BuyBonus
{
	public enum UseBonusCallReason
	{
		Default,
		LastTarget
	}
}
