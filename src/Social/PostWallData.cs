// The game's own code, written from its callers: the windows that post to the wall (LevelWin,
// Champion, NewSeason, Quest, FriendsPanel), SocialController and the VK/OK/Facebook adapters.
using System.Collections.Generic;

namespace Social
{
    /// <summary>
    /// A wall post: the message, title, link and picture given to the constructor, which each
    /// social network may replace with its own through the *Set dictionaries.
    /// </summary>
    public class PostWallData
    {
        public readonly Dictionary<SocialNetworkType, string> MessageSet = new Dictionary<SocialNetworkType, string>();
        public readonly Dictionary<SocialNetworkType, string> TitleSet = new Dictionary<SocialNetworkType, string>();
        public readonly Dictionary<SocialNetworkType, string> LinkSet = new Dictionary<SocialNetworkType, string>();
        public readonly Dictionary<SocialNetworkType, string> PictureSet = new Dictionary<SocialNetworkType, string>();
        public readonly Dictionary<AdditionalPostDataType, string> AdditionalData = new Dictionary<AdditionalPostDataType, string>();

        private readonly string _message;
        private readonly string _title;
        private readonly string _link;
        private readonly string _picture;

        public PostWallData(string message, string title = "", string link = "", string picture = "")
        {
            _message = message;
            _title = title;
            _link = link;
            _picture = picture;
        }

        public void GetData(SocialNetworkType type, out string message, out string link, out string picture, out string title)
        {
            message = Get(MessageSet, type, _message);
            link = Get(LinkSet, type, _link);
            picture = Get(PictureSet, type, _picture);
            title = Get(TitleSet, type, _title);
        }

        private static string Get(Dictionary<SocialNetworkType, string> set, SocialNetworkType type, string common)
        {
            string value;
            return set.TryGetValue(type, out value) ? value : common;
        }
    }
}
