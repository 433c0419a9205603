/*
 * HTTP outcome: Success (0), Error (1) or Timeout (2).
 */
namespace SocialNetworks.Adapters
{
	public enum HttpResponseType
	{
			Success,
			Error,
			Timeout
	}
}
