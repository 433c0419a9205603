/*
 * Saved state for the fairytale regular offer, adding the last opened fairytale type to the base
 * offer fields. The enum is stored as its integer value and cast back on load.
 */
using RegularOffers.Fairytale;
namespace RegularOffers
{
	public class FairytaleOfferData : BaseOfferData
	{
		private const string LAST_OPENED_TYPE_KEY = "last_opened_type";

		public FairytaleOfferType LastOpenedType;

		public FairytaleOfferData()
		{
			LastOpenedType = FairytaleOfferType.Fairytale1;
		}

		public FairytaleOfferData(JsonObject.JSON json) : base(json)
		{
			LastOpenedType = (FairytaleOfferType)json.ToInt(LAST_OPENED_TYPE_KEY);
		}

		public override JsonObject.JSON ToJsonObject()
		{
			var json = base.ToJsonObject();
			json.fields.Add(LAST_OPENED_TYPE_KEY, (int)LastOpenedType);
			return json;
		}
	}
}
