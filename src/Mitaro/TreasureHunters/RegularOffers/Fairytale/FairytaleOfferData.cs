/*
 * Adds the last opened fairytale variant to the base purchased flag. The variant is saved as its
 * integer value, so reordering FairytaleOfferType would change what saved numbers mean.
 */
using JsonObject;

namespace Mitaro.TreasureHunters.RegularOffers.Fairytale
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
