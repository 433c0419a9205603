/*
 * Empty message published when the menu's update button is clicked.
 */
namespace Menu.Events {
    public class ApplicationUpdateButtonClicked {}
}
