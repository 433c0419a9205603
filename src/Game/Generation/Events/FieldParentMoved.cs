/*
 * Event object carrying a field parent's movement as separate x and y offsets.
 */
namespace Game.Generation.Events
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
