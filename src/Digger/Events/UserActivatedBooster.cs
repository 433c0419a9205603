/*
 * Event carrying the type of the booster the user activated.
 */
namespace Digger.Events
{
    public class UserActivatedBooster
    {
        public BoosterModel.Type BoosterType;

        public UserActivatedBooster(BoosterModel.Type boosterType)
        {
            BoosterType = boosterType;
        }
    }
}
