/*
 * Window with no behavior of its own beyond BaseWindow.
 */
namespace Windows_Legacy.NoInternet {
    public class NoInternetWindow : BaseWindow {}
}
