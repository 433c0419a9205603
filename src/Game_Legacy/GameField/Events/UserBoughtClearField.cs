/*
 * Event naming which clear-field type was bought; the ClearField handler switches on it.
 */
using Windows_Legacy.ClearField;

namespace Game_Legacy.GameField.Events
{
    public class UserBoughtClearField : IEvent
    {
        public ClearFieldType ClearFieldType;

        public UserBoughtClearField(ClearFieldType clearFieldType)
        {
            ClearFieldType = clearFieldType;
        }
    }
}
