/*
 * Cat kinds. Values start at 1, so default(CatType), which is 0, matches no member.
 */
namespace DrareRen.Match3
{
	public enum CatType
	{
		Silver = 1,
		Gold = 2,
		Any = 3
	}
}
