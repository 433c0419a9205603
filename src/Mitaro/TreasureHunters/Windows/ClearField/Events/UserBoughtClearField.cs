/*
 * Event message published by ClearFieldWindow after the coins are deducted, naming the field type
 * that was bought.
 */
namespace Mitaro.TreasureHunters.Windows.ClearField.Events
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
