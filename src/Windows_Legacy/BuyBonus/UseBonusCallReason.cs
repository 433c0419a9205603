/*
 * Lists two call reasons for using a bonus; Default is 0, so it is the zero value.
 */
namespace Windows_Legacy.BuyBonus
{
    public enum UseBonusCallReason
    {
        Default,
        LastTarget
    }
}
