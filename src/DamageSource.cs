/// <summary>
/// Four damage sources; Default is 0, so an unset field reads as Default.
/// </summary>
public enum DamageSource
{
	Default,
	PartOfAnimatedCombination,
	SuperLongExplosion,
	FromSpirit
}
