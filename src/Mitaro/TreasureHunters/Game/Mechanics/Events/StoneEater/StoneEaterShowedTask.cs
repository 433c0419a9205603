/*
 * Wraps one string key, given at construction and kept in a public field.
 */
namespace Mitaro.TreasureHunters.Game.Mechanics.Events.StoneEater
{
    public class StoneEaterShowedTask
    {
        public string Key;

        public StoneEaterShowedTask(string key)
        {
            Key = key;
        }
    }
}
