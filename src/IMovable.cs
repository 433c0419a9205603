/*
 * Item property that moves an item according to one MoveInfo.
 */
using Game.Moving;
public interface IMovable : IItemProperty
{
	void Move(MoveInfo moveInfo);
}
