/*
 * Item property for moves made while mixing, taking the same MoveInfo as IMovable.
 */
using Game.Moving;
public interface IMixerable : IItemProperty
{
	void Move(MoveInfo moveInfo);
}
