/*
 * Parses the mail lists of player data, each list holding BaseSocialMailItem entries with a ppid
 * and an accepted flag. SocialMailData reads "get_keys" and "get_life" as plain arrays of ppid
 * strings. ResponseSocialMailData overrides the per-array reader to take arrays of objects and
 * adds three more lists. Because ReadMailFromArray is virtual, the base ReadFromJson also uses the
 * object form when called on a ResponseSocialMailData.
 */
using JsonObject;
using System.Collections.Generic;

namespace ServerDataModel
{
    public class SocialMailData
    {
        public List<BaseSocialMailItem> get_keys;
        public List<BaseSocialMailItem> get_life;
        private const string GET_KEYS = "get_keys";
        private const string GET_LIFE = "get_life";

        public SocialMailData()
        {
            get_keys = new List<BaseSocialMailItem>();
            get_life = new List<BaseSocialMailItem>();
        }

        public virtual void ReadFromJson(JSON jsonObject)
        {
            ReadMailFromArray(jsonObject, GET_KEYS, get_keys);
            ReadMailFromArray(jsonObject, GET_LIFE, get_life);
        }

        protected virtual void ReadMailFromArray(JSON root, string key, List<BaseSocialMailItem> result)
        {
            // Each string in the array becomes one item, marked not accepted, in the array's
            // order.
            string[] array = root.ToArray<string>(key);
            foreach (var item in array)
            {
                BaseSocialMailItem itemData = new BaseSocialMailItem();
                itemData.accepted = false;
                itemData.ppid = item;
                result.Add(itemData);
            }
        }
    }

    public class ResponseSocialMailData : SocialMailData
    {
        public List<BaseSocialMailItem> invited_friends;
        public List<BaseSocialMailItem> get_boosters;
        public List<BaseSocialMailItem> life_gift;

        private const string INVITED_FRIENDS = "invited_friends";
        private const string GET_BOOSTERS = "get_boosters";
        private const string LIFE_GIFT = "life_gift";

        public ResponseSocialMailData()
            : base()
        {
            invited_friends = new List<BaseSocialMailItem>();
            get_boosters = new List<BaseSocialMailItem>();
            life_gift = new List<BaseSocialMailItem>();
        }

        protected override void ReadMailFromArray(JSON jsonObject, string key, List<BaseSocialMailItem> result)
        {
            JSON[] friendsArray = jsonObject.ToArray<JSON>(key);
            foreach (var item in friendsArray)
            {
                BaseSocialMailItem newFriend = new BaseSocialMailItem();
                newFriend.ReadFromJson(item);
                // Items whose "accepted" flag is true are dropped, so an array with one accepted
                // and one unaccepted entry adds only the unaccepted one.
                if (!newFriend.accepted)
                {
                    result.Add(newFriend);
                }
            }
        }

        public override void ReadFromJson(JSON jsonObject)
        {
            // Runs the base reader first, which through the override fills get_keys and get_life
            // from object arrays, then reads the three lists of this class.
            base.ReadFromJson(jsonObject);
            ReadMailFromArray(jsonObject, INVITED_FRIENDS, invited_friends);
            ReadMailFromArray(jsonObject, GET_BOOSTERS, get_boosters);
            ReadMailFromArray(jsonObject, LIFE_GIFT, life_gift);
        }
    }

    public class BaseSocialMailItem
    {
        public bool accepted;
        public string ppid;
        private const string ACCEPTED_KEY = "accepted";
        private const string PPID_KEY = "ppid";

        public BaseSocialMailItem() { }

        public void ReadFromJson(JSON jsonObject)
        {
            accepted = jsonObject.ToBoolean(ACCEPTED_KEY);
            ppid = jsonObject.ToString(PPID_KEY);
        }
    }
}
