/*
 * Persisted rate-app state: whether the button was pressed, and whether the one-time copy from
 * ViralController has already happened.
 */
namespace AppRate
{
	[JsonField(JsonSaveOption.SaveInJson)]
	public class AppRateData : IPlayerPrefsData
	{
		[JsonField(JsonSaveOption.SaveInJson)]
		public bool IsUserPressedRateButton;
		
		[JsonField(JsonSaveOption.SaveInJson)]
		public bool IsDataTransferedFromViral;
	}
}
