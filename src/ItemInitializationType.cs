/// <summary>
/// Whether an item is set up at start (0) or at runtime (1).
/// </summary>
public enum ItemInitializationType
{
	AtStart,
	AtRuntime
}
