/*
 * Declares one menu action, which shows the application update button.
 */
namespace Menu
{
	public interface IMenuController
	{
		void ShowApplicationUpdateButton ();
	}
}
