/*
 * Event carrying how far the field's parent moved, as separate float offsets along x and y.
 */
namespace Events.GameEvents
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
