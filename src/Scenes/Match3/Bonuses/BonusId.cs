/*
 * Bonus kinds. None sits at 3, not 0, so default(BonusId) is Single.
 */
namespace Scenes.Match3.Bonuses
{
	public enum BonusId
	{
					Single,
					Line,
					Mixer,
					None,
					CrossLines,
					Rhombus
	}
}
