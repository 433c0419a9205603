/// <summary>
/// Pool of line explosion effects, using the generic base pool unchanged.
/// </summary>
public class LineExplosionPool : BasePool<LineExplosion>
{
}
