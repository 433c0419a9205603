/*
 * Keeps one data record per offer type in a dictionary and moves the whole set to and from one
 * JSON object. Each record is stored under the enum name plus "OfferData"; for example, Fairytale
 * is stored under "FairytaleOfferData". Loading first builds defaults for every type and then
 * replaces those found in the JSON. Both constructors' switches must therefore create, for each
 * enum value, the same concrete type that the offer controllers cast to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.RegularOffers.AceInTheHole;
using Mitaro.TreasureHunters.RegularOffers.Fairytale;
using JsonObject;
using UnityEngine;

namespace Mitaro.TreasureHunters.RegularOffers
{
	public class Data
	{
		private const string IS_DATA_TRANSFERRED_FROM_ACTIONS_KEY = "is_data_transferred_from_actions";

		/// <summary>
		/// RegularOffersController sets this after copying purchase flags from the older actions
		/// store; saving it keeps the copy from running again.
		/// </summary>
		public bool IsDataTransferredFromActions;
		public Dictionary<RegularOfferType, BaseOfferData> OffersData = new Dictionary<RegularOfferType, BaseOfferData>();

		public Data()
		{
			var values = Enum.GetValues(typeof (RegularOfferType)).Cast<RegularOfferType>();
			foreach (var type in values)
			{
				switch (type)
				{
					case RegularOfferType.Novice:
					case RegularOfferType.Adventure:
						OffersData.Add(type, new BaseOfferData());
						break;
					case RegularOfferType.Fairytale:
						OffersData.Add(type, new Mitaro.TreasureHunters.RegularOffers.Fairytale.FairytaleOfferData());
						break;
					case RegularOfferType.AceInTheHole:
						OffersData.Add(type, new Mitaro.TreasureHunters.RegularOffers.AceInTheHole.AceInTheHoleOfferData());
						break;
					default:
						// An enum value with no case gets no entry, so a controller indexing
						// OffersData by it would throw KeyNotFoundException.
						Debug.LogError("No implementation for " + type);
						break;
				}
			}
		}

		/// <summary>
		/// Offers missing from saved JSON keep the default entry created by the parameterless constructor.
		/// </summary>
		public Data(JSON json) : this()
		{
			IsDataTransferredFromActions = json.ToBoolean(IS_DATA_TRANSFERRED_FROM_ACTIONS_KEY);
			var values = Enum.GetValues(typeof (RegularOfferType)).Cast<RegularOfferType>();
			foreach (var type in values)
			{
				var offerDataJsonKey = type.ToString() + "OfferData";
				if (!json.fields.ContainsKey(offerDataJsonKey))
					continue;

				switch (type)
				{
					case RegularOfferType.Novice:
					case RegularOfferType.Adventure:
						// Uses indexer assignment rather than Add, because the parameterless
						// constructor has already added every handled key.
						OffersData[type] = new BaseOfferData(json.ToJSON(offerDataJsonKey));
						break;
					case RegularOfferType.Fairytale:
						OffersData[type] = new Mitaro.TreasureHunters.RegularOffers.Fairytale.FairytaleOfferData(json.ToJSON(offerDataJsonKey));
						break;
					case RegularOfferType.AceInTheHole:
						OffersData[type] = new Mitaro.TreasureHunters.RegularOffers.AceInTheHole.AceInTheHoleOfferData(json.ToJSON(offerDataJsonKey));
						break;
					default:
						Debug.LogError("No implementation for " + type);
						break;
				}
			}
		}

		public JSON ToJsonObject()
		{
			var json = new JSON();
			json.fields.Add(IS_DATA_TRANSFERRED_FROM_ACTIONS_KEY, IsDataTransferredFromActions);
			foreach (var kvp in OffersData)
			{
				// This key name must match the one the JSON constructor looks for.
				var offerDataJsonKey = kvp.Key.ToString() + "OfferData";
				json.fields.Add(offerDataJsonKey, kvp.Value.ToJsonObject());
			}

			return json;
		}
	}
}
