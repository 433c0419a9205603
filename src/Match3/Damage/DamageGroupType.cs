/*
 * Kinds of grouped damage, each naming a spatial pattern such as a line, a cross explosion or a
 * move to the centre.
 */
namespace Match3.Damage
{
	/// <summary>
	/// Виды группы урона
	/// </summary>
	public enum DamageGroupType
	{
		Simple,
		MoveToCenter,
		HorizontalLineFromCenter,
		VerticalLineFromCenter,
		LineTopDown,
		SuperLong,
		TwoSuperLong,
		TransformToCrossAndSuperLong,
		CrossExplosion,
		LineLeftRight
	}
}
