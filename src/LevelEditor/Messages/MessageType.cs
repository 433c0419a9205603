/*
 * Classifies level editor messages as error, success or informational.
 */
namespace LevelEditor.Messages
{
	public enum MessageType
	{
		Error,
		Success,
		Info
	}
}
