/*
 * Five wheel animation ids, with Idle first and so the default value.
 */
namespace Portal.Wheels
{
	public enum WheelAnimationId
	{
		Idle,
		Click,
		Progress,
		Flare,
		Spawn
	}
}
