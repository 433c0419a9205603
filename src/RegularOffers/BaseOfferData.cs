/*
 * Purchase state common to every offer; subclasses add fields and extend ToJsonObject, and they
 * read the flag through the JSON constructor.
 */
using JsonObject;

namespace RegularOffers
{
	public class BaseOfferData
	{
		private const string IS_PURCHASED_KEY = "is_purchased";

		public bool IsPurchased;

		public BaseOfferData() { }

		public BaseOfferData(JSON json)
		{
			IsPurchased = json.ToBoolean(IS_PURCHASED_KEY);
		}

		public virtual JSON ToJsonObject()
		{
			return new JSON
			{
				fields =
				{
					{ IS_PURCHASED_KEY, IsPurchased }
				}
			};
		}
	}
}
