// The game's own code, written from its callers: [JsonField(Version.Two)] on Rewards.RewardsData
// and Rewards.RewardData. The values are the data versions that JsonFieldAttribute(int) takes.

namespace Gartador.Serializer
{
    /// <summary>
    /// Version numbers of saved data; the serializer appends the number to the key.
    /// </summary>
    public static class Version
    {
        public const int Two = 2;
    }
}
