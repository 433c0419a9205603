/*
 * Carries no data; its type alone marks an ad button click.
 */
namespace BottomPanel.Events
{
  public class AdButtonClickEvent
  {
  }
}
