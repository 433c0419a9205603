// The social data (no file of the project held it), written from its callers: the network the player is logged in
// with and the last one (saved, for the next start), the token, the profile and the friends the login loaded, the
// mail messages (requests and responses by content) the sync loaded, the flags of the processes that run, and the
// analytics' viral action counter.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using PostMessages;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;

namespace Models.Roots.Players.Social
{
    public class SocialModel : ModelNode
    {
        [JsonProperty("last_social_network_id")]
        public SocialNetworkId LastSocialNetworkId;

        [JsonProperty("google_play_games")]
        public GooglePlayGamesModel GooglePlayGames = new GooglePlayGamesModel();

        [JsonProperty("viral_action_id")]
        private int _viralActionId;

        [JsonIgnore]
        public SocialNetworkId SocialNetworkId;

        [JsonIgnore]
        public string AccessToken = string.Empty;

        [JsonIgnore]
        public SocialProfile Profile = new SocialProfile();

        [JsonIgnore]
        public List<SocialProfile> AppFriends = new List<SocialProfile>();

        [JsonIgnore]
        public List<SocialProfile> NotAppFriends = new List<SocialProfile>();

        /// <summary>
        /// The ids of the mail requests waiting for the player, by what they ask for.
        /// </summary>
        [JsonIgnore]
        public Dictionary<PostMessageContentId, List<string>> PostRequests = new Dictionary<PostMessageContentId, List<string>>();

        /// <summary>
        /// The ids of the mail responses waiting for the player, by what they give.
        /// </summary>
        [JsonIgnore]
        public Dictionary<PostMessageContentId, List<string>> PostResponses = new Dictionary<PostMessageContentId, List<string>>();

        [JsonIgnore]
        public bool InLoginProcess;

        [JsonIgnore]
        public bool InRequestProcess;

        [JsonIgnore]
        public bool InInviteProcess;

        public bool IsLogined()
        {
            return SocialNetworkId != SocialNetworkId.None;
        }

        /// <summary>
        /// The player has logged in with a network before (maybe in an earlier run).
        /// </summary>
        public bool WasLogined()
        {
            return LastSocialNetworkId != SocialNetworkId.None;
        }

        public int GetPostMessagesCount()
        {
            return PostRequests.Values.Sum(ids => ids.Count) + PostResponses.Values.Sum(ids => ids.Count);
        }

        /// <summary>
        /// The number of this viral action (a share, a request, an invite): 1 for the first.
        /// </summary>
        public int GetAndIncreaseViralActionId()
        {
            _viralActionId++;
            SetDirty();
            return _viralActionId;
        }
    }
}
