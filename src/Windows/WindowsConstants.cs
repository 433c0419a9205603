/*
 * Resource path prefix for windows. It ends in a slash, so a name can be appended directly.
 */
namespace Windows
{
	public static class WindowsConstants
	{
		public const string PATH_TO_RESOURCE_FOLDER = "Modules/Windows/Windows/";
	}
}
