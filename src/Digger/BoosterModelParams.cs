/*
 * Carries the booster type that BoosterModel.SetParams copies onto the model.
 */
namespace Digger
{
    public class BoosterModelParams : ObjectModelParams
    {
        public BoosterModel.Type BoosterType;
        
        public BoosterModelParams(BoosterModel.Type boosterType)
        {
            BoosterType = boosterType;
        }
    }
}
