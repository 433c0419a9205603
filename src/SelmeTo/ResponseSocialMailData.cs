/*
 * Extends the request mail reader for replies. Besides get_life it reads invited_friends,
 * get_boosters and life_gift, and here each entry is a JSON object, not a bare player id.
 */
using System.Collections.Generic;
using SelmeTo.JsonObject;

namespace SelmeTo
{
    public class ResponseSocialMailData : SocialMailData
    {
        private const string INVITED_FRIENDS = "invited_friends";
        private const string GET_BOOSTERS = "get_boosters";
        private const string LIFE_GIFT = "life_gift";
        public readonly List<BaseSocialMailItem> GetBoosters = new List<BaseSocialMailItem>();
        public readonly List<BaseSocialMailItem> InvitedFriends = new List<BaseSocialMailItem>();
        public readonly List<BaseSocialMailItem> LifeGift = new List<BaseSocialMailItem>();

        /// <summary>
        /// The base ReadFromJson calls this override too, so get_life entries are also read as
        /// objects here.
        /// </summary>
        protected override void ReadMailFromArray(JSON root, string key, List<BaseSocialMailItem> result)
        {
            BaseSocialMailItem data;
            var array = root.ToArray<JSON>(key);
            foreach (var item in array)
            {
                data = new BaseSocialMailItem();
                data.ReadFromJson(item);
                // Accepted entries are dropped, so only pending ones reach the list.
                if(!data.Accepted)
                {
                    result.Add(data);
                }
                
            }
        }

        public override void ReadFromJson(JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            ReadMailFromArray(jsonObject, INVITED_FRIENDS, InvitedFriends);
            ReadMailFromArray(jsonObject, GET_BOOSTERS, GetBoosters);
            ReadMailFromArray(jsonObject, LIFE_GIFT, LifeGift);
        }
    }
}
