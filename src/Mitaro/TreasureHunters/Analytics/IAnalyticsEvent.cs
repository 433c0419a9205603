/*
 * Contract for an analytics event that can turn itself into JSON, a string map or an object map.
 */
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Analytics
{
	public interface IAnalyticsEvent
	{
		string ToJsonString();

		Dictionary<string, string> ToStringDictionary();
		
		Dictionary<string, object> ToDictionary();
	}
}
