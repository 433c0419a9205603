/*
 * Publishes an InviteButtonClickEvent on click, which InviteButtonClickEventHandler then handles.
 */
using BottomPanel.Events;

namespace BottomPanel
{
  public class InviteButton : BaseSocialButton
  {
    protected override void OnClick()
    {
      EventPublisher.Publish(new InviteButtonClickEvent());
    }
  }

}
