/*
 * Empty message that MailButton publishes on click; only its type matters.
 */
namespace BottomPanel.Events
{
  public class MailButtonClickEvent
  {
  }
}
