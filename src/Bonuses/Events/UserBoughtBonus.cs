/*
 * Empty event published after coins are spent on bonuses.
 */
namespace Bonuses.Events
{
    public class UserBoughtBonus
    {
    }
}
