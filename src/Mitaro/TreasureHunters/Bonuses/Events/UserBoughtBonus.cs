/*
 * Empty event published after bonuses are bought or used for coins.
 */
namespace Mitaro.TreasureHunters.Bonuses.Events
{
	public class UserBoughtBonus
	{
	}
}
