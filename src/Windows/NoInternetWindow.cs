/*
 * Window with no behavior beyond BaseWindow.
 */
namespace Windows
{
	public class NoInternetWindow : BaseWindow
	{
	}
}
