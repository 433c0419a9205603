/*
 * Selects a lives timer: Classic (0, the default) or Unlimited (1).
 */
namespace Modules.Lives.Timers
{
	public enum LivesTimerId
	{
		Classic,
		Unlimited
	}
}
