/*
 * Holds the saved state of every regular offer, plus the migration flag, and converts it to and
 * from JSON. The default constructor builds one entry per RegularOfferType. The JSON constructor
 * starts from those defaults and replaces each entry whose key is present, so a save that lacks an
 * offer keeps that offer's default data.
 */
using JsonObject;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RegularOffers
{
	public class Data
	{
		private const string IS_DATA_TRANSFERRED_FROM_ACTIONS_KEY = "is_data_transferred_from_actions";

		public bool IsDataTransferredFromActions;
		public Dictionary<RegularOfferType, BaseOfferData> OffersData = new Dictionary<RegularOfferType, BaseOfferData>();

		public Data()
		{
			var regularOfferTypesArray = Enumerable.Cast<RegularOfferType>(System.Enum.GetValues(typeof(RegularOfferType)));
			foreach (var type in regularOfferTypesArray)
			{
				switch (type)
				{
					case RegularOfferType.Novice:
					case RegularOfferType.Adventure:
						// Novice and Adventure need only the purchase flag, so they share the base
						// type.
						OffersData.Add(type, new BaseOfferData());
						break;
					case RegularOfferType.Fairytale:
						OffersData.Add(type, new RegularOffers.Fairytale.FairytaleOfferData());
						break;
					case RegularOfferType.AceInTheHole:
						OffersData.Add(type, new RegularOffers.AceInTheHole.AceInTheHoleOfferData());
						break;
					// A type without a case is logged and gets no dictionary entry.
					default:
						Debug.LogError("No implementation for " + type);
						break;
				}
			}
		}

		public Data(JSON json) : this()
		{
			IsDataTransferredFromActions = json.ToBoolean(IS_DATA_TRANSFERRED_FROM_ACTIONS_KEY);
			var regularOfferTypesArray = Enumerable.Cast<RegularOfferType>(System.Enum.GetValues(typeof(RegularOfferType)));
			foreach (var type in regularOfferTypesArray)
			{
				// Keys are the enum name plus "OfferData", e.g. "NoviceOfferData". ToJsonObject
				// builds keys the same way, so renaming an enum member orphans its saved entry.
				var key = type + "OfferData";
				if (!json.fields.ContainsKey(key))
					continue;

				switch (type)
				{
					case RegularOfferType.Novice:
					case RegularOfferType.Adventure:
						OffersData[type] = new BaseOfferData(json.ToJSON(key));
						break;
					case RegularOfferType.Fairytale:
						OffersData[type] = new RegularOffers.Fairytale.FairytaleOfferData(json.ToJSON(key));
						break;
					case RegularOfferType.AceInTheHole:
						OffersData[type] = new RegularOffers.AceInTheHole.AceInTheHoleOfferData(json.ToJSON(key));
						break;
					default:
						Debug.LogError("No implementation for " + type);
						break;
				}
			}
		}

		public JSON ToJsonObject()
		{
			JSON result = new JSON();
			result.fields.Add(IS_DATA_TRANSFERRED_FROM_ACTIONS_KEY, IsDataTransferredFromActions);
			foreach (KeyValuePair<RegularOfferType, BaseOfferData> keyValue in OffersData)
			{
				var key = keyValue.Key + "OfferData";
				result.fields.Add(key, keyValue.Value.ToJsonObject());
			}

			return result;
		}
	}
}
