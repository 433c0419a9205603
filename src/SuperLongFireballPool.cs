/// <summary>
/// Pool of super long fireballs that creates 9 × 9 = 81 instances up front in Start.
/// </summary>
public class SuperLongFireballPool : BasePool<SuperLongFireball>
{
	private void Start()
	{
		for (var i = 0; i < 9 * 9; i++) CreateInstance();
	}
}
