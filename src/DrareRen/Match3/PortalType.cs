/*
 * Portal direction, with In fixed at 0 and Out at 1.
 */
namespace DrareRen.Match3
{
	public enum PortalType
	{
		In = 0,
		Out = 1
	}
}
