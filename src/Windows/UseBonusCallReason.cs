/*
 * Reasons for using a bonus; Default is zero, LastTarget the other.
 */
namespace Windows
{
	public enum UseBonusCallReason
	{
		Default,
		LastTarget
	}
}
