/*
 * Component form of movement, with Initialize alongside Move(MoveInfo).
 */
using Game.Moving;
public interface IMoveComponent
{
	void Move(MoveInfo moveInfo);

	void Initialize();
}
