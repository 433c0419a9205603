/*
 * Event carrying the obstacle type the player paid coins to clear.
 */
namespace Windows_Legacy.ClearField.Events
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
