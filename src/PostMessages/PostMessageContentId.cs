/*
 * Content of a post message: lives (0) or a lives gift (1).
 */
namespace PostMessages
{
	public enum PostMessageContentId
	{
		Lives,
		LivesGift
	}
}
