/// <summary>
/// Log type represents severity of a log. The most severe error is Error. Log is
/// used for regular messages.
/// </summary>
public enum TLogType
{
	Error,
	Assert,
	Warning,
	Log,
	Exception,
	Critical,
	Timeout,
}
