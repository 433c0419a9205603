/*
 * Parameterless Handle call, a separate type from the Exit namespace's IClickHandler.
 */
namespace Scenes.Modules.MainControls.Settings
{
	public interface IClickHandler
	{
		void Handle();
	}
}
