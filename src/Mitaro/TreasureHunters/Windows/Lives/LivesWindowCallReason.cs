/*
 * Lives window reasons: LivesButtonClick 0, RestartGame 1, StartGame 2.
 */
namespace Mitaro.TreasureHunters.Windows.Lives {
    public enum LivesWindowCallReason {
        LivesButtonClick, RestartGame, StartGame
    }
}
