/*
 * Event with no payload, raised for a click on the bonus panel's cancel button.
 */
namespace Events.GameEvents
{
    public class BonusPanelCancelButtonClickEvent
    {
        public BonusPanelCancelButtonClickEvent()
        {
        }
    }
}
