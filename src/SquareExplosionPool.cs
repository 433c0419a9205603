/// <summary>
/// Pool of square explosions that creates ten instances up front in Start.
/// </summary>
public class SquareExplosionPool : BasePool<SquareExplosion>
{
	private void Start()
	{
		for (var i = 0; i < 10; i++) CreateInstance();
	}
}
