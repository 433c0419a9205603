/*
 * Published when the clear-field offer is approved; it names which blocker kind the ClearField
 * handler removes.
 */
using Mitaro.TreasureHunters.Windows.ClearField;

namespace Mitaro.TreasureHunters.Game.Field.Events
{
    public class UserBoughtClearField
    {
        public ClearFieldType ClearFieldType;
        
        public UserBoughtClearField(ClearFieldType clearFieldType)
        {
            ClearFieldType = clearFieldType;
        }
    }
}
