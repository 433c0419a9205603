/// <summary>
/// Three login call reasons; First is 0, so an unset value reads as First.
/// </summary>
public enum GPGLoginCallReason
{
	First,
	Auto,
	Manually
}
