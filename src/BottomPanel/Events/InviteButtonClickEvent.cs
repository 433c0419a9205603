/*
 * Empty message that InviteButton publishes on click; only its type matters.
 */
namespace BottomPanel.Events
{
  public class InviteButtonClickEvent
  {
  }
}
