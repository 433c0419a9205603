/*
 * Event message naming the blocker type the player paid to clear, which the ClearField handler
 * acts on.
 */
namespace Game.Field.Events
{
    public class UserBoughtClearField
    {
        public Windows.ClearField.ClearFieldType ClearFieldType;
        public UserBoughtClearField(Windows.ClearField.ClearFieldType clearFieldType)
        {
            ClearFieldType = clearFieldType;
        }
    }
}
