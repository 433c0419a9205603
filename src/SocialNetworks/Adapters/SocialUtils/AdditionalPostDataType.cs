/*
 * Four keys for extra post data, AppTitle through Text, numbered 0 to 3.
 */
namespace SocialNetworks.Adapters.SocialUtils
{
	public enum AdditionalPostDataType
	{
			AppTitle,
			AppText,
			ActionText,
			Text
	}
}
