/*
 * Saved container for the pending rewards queue, serialized as version-two JSON.
 */
using Gartador.Serializer;
using System.Collections.Generic;

namespace Rewards
{
	[JsonField(Version.Two)]
	public class RewardsData : IPlayerPrefsData 
	{
		[JsonField(Version.Two)] public List<RewardData> RewardsQueue = new List<RewardData>();
	}
}
