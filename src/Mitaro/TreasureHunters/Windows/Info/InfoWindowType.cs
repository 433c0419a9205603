/*
 * One info window kind, Mixer, set explicitly to 0, which is also the default.
 */
namespace Mitaro.TreasureHunters.Windows.Info {
    public enum InfoWindowType {
        Mixer = 0
    }
}
