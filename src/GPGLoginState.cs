/// <summary>
/// Three login states; Start is 0, so a default value means Start, not Fail.
/// </summary>
public enum GPGLoginState
{
	Start,
	Success,
	Fail
}
