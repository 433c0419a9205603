/*
 * Carries no data; GameController publishes it once the field intro finishes.
 */
namespace Mitaro.TreasureHunters.Game.Game.Events
{
  public class FieldInitializedEvent
  {
  }
}
