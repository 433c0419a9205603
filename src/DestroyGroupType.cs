/// <summary>
/// Nine ways a group is destroyed; Simple is 0 and the default.
/// </summary>
public enum DestroyGroupType
{
	Simple,
	MoveToCenter,
	HorizontalLineFromCenter,
	VerticalLineFromCenter,
	LineTopDown,
	SuperLong,
	TwoSuperLong,
	TransformToCrossAndSuperLong,
	CrossExplosion
}
