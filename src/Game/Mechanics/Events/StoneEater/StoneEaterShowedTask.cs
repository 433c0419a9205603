/*
 * Event carrying a target key, which ShowTask matches against current targets.
 */
namespace Game.Mechanics.Events.StoneEater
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
