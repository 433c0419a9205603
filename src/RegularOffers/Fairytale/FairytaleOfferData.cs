/*
 * Adds the last opened fairytale variant to the base purchase flag; the enum is stored as its int
 * value, and a fresh record starts at Fairytale1.
 */
using JsonObject;

namespace RegularOffers.Fairytale
{
	public class FairytaleOfferData : BaseOfferData
	{
		private const string LAST_OPENED_TYPE_KEY = "last_opened_type";

		public FairytaleOfferType LastOpenedType;

		public FairytaleOfferData()
		{
			LastOpenedType = FairytaleOfferType.Fairytale1;
		}

		public FairytaleOfferData(JSON json) : base(json)
		{
			LastOpenedType = (FairytaleOfferType)json.ToInt(LAST_OPENED_TYPE_KEY);
		}

		public override JSON ToJsonObject()
		{
			var json = base.ToJsonObject();
			json.fields.Add(LAST_OPENED_TYPE_KEY, (int)LastOpenedType);

			return json;
		}
	}
}
