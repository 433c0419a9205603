/// <summary>
/// Gives the two reasons a super type can be set.
/// </summary>
public enum SuperTypeSetReason
{
	Initialize,
	ChangeInCombination
}
