/*
 * Four field animation patterns, with Vertical first and so the default.
 */
namespace Scenes.Match3.Match3Animation
{
	public enum FieldAnimationId
	{
			Vertical,
			Horizontal,
			Random,
			Diagonal
	}
}
