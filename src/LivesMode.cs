/// <summary>
/// Real (0) or fake lives; RealLives is the default value.
/// </summary>
public enum LivesMode
{
	RealLives,
	FakeLives
}
