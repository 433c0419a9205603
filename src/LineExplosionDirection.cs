/// <summary>
/// Vertical is 0, so a default direction is vertical.
/// </summary>
public enum LineExplosionDirection
{
	Vertical,
	Horizontal
}
