/*
 * Event with no payload, which FieldHasBeenChangedHandler turns into a mechanics reset.
 */
namespace Events.GameEvents
{
    public class FieldHasBeenChanged
    {
        public FieldHasBeenChanged()
        {
        }
    }
}
