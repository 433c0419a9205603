/// <summary>
/// Move is 0 and is also StartMove's default argument.
/// </summary>
public enum MovingType
{
	Move,
	Mixer
}
