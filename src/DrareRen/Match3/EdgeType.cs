/*
 * Four edge sides, numbered 0 to 3 in declaration order.
 */
namespace DrareRen.Match3
{
	public enum EdgeType
	{
		Top,
		Bottom,
		Left,
		Right	
	}
}
