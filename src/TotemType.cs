/// <summary>
/// Names four corners, each up or down combined with left or right.
/// </summary>
public enum TotemType
{
	UpLeft,
	UpRight,
	DownLeft,
	DownRight
}
