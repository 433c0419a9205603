/*
 * Request window kinds: Lives is 0 and Moves is 1.
 */
namespace Mitaro.TreasureHunters.Windows.Request {
    public enum RequestWindowType {
        Lives, Moves
    }
}
