/*
 * Carries the scene's GameParams; GameController publishes it during Initialize.
 */
namespace Mitaro.TreasureHunters.Game.Game.Events
{
  public class GameInitialized
  {
    public GameInitialized(GameParams gameParams) {
      GameParams = gameParams;
    }

    public GameParams GameParams { get; private set; }
  }
}
