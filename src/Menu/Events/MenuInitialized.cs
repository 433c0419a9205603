/*
 * Empty message published at the end of MenuController.Initialize.
 */
namespace Menu.Events {
    public class MenuInitialized {}
}
