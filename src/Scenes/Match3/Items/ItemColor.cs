/*
 * Item colours with Any as 0, so an unset colour reads as Any.
 */
namespace Scenes.Match3.Items
{
	public enum ItemColor
	{
					Any,
					Red,
					Blue,
					Green,
					White,
					Orange,
					Purple
	}
}
