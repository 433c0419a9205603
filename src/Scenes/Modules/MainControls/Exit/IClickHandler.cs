/*
 * Parameterless Handle call, a separate type from the identically named Settings interface.
 */
namespace Scenes.Modules.MainControls.Exit
{
	public interface IClickHandler
	{
		void Handle();
	}
}
