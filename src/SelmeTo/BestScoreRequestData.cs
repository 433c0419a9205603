/*
 * Copies the level, the season and the network key of the chosen social network into a best-score
 * message before it is sent.
 */
using SelmeTo.JsonObject;

namespace SelmeTo
{
    public class BestScoreRequestData : AuthRequestData
    {
        public int Level;
        public int Season;
        public void PrepareMessage(BestScoreMessage message)
        {
            message.Params.Level = Level;
            message.Params.Season = Season;
            message.Params.Type = GetNetworkKey(NetworkId);
        }
    }
}
