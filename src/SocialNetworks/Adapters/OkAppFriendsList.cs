/*
 * Holds friend ids read from a "uids" array; OkAdapter wraps the bare friends.get array under that
 * key before reading it.
 */
using JsonObject;

namespace SocialNetworks.Adapters
{
    public class OkAppFriendsList
    {
        public const string UIDS_KEY = "uids";

        public string[] Uids;

        public void ReadFromJson(JSON jsonObject)
        {
            this.Uids = jsonObject.ToArray<string>(OkAppFriendsList.UIDS_KEY);
        }
    }
}
