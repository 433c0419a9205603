/// <summary>
/// Three last-target reasons; Show is 0 and the default.
/// </summary>
public enum LastTargetReason
{
	Show,
	UseItem,
	Lose
}
