/*
 * Carries a horizontal and vertical offset, Dx and Dy, fixed at construction by private setters.
 */
namespace Mitaro.TreasureHunters.Game.Generation.Events
{
	public class FieldParentMoved
	{
	    public FieldParentMoved(float dx, float dy)
	    {
	        Dx = dx;
	        Dy = dy;
	    }

	    public float Dx { get; private set; }
	    public float Dy { get; private set; }
	}
}
