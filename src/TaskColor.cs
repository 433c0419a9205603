/// <summary>
/// Six colors numbered from zero in order, with none fixed at -1.
/// </summary>
public enum TaskColor
{
	blue,
	green,
	orange,
	purple,
	red,
	white,
	none = -1
}
