/*
 * Empty message MenuView publishes on play click; HandlePlayButtonClick handles it.
 */
namespace Menu.Events {
    public class PlayButtonClicked {}
}
