/*
 * Event message that carries the field type of a clear-field just bought with coins.
 */
namespace Windows.ClearField.Events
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
