/*
 * Whether a post message is a Request (0) or a Response (1).
 */
namespace PostMessages
{
	public enum PostMessageType
	{
		Request,
		Response
	}
}
