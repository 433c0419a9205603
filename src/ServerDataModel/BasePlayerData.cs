/*
 * Extends the level container with the player's social data: requests, responses, keys already
 * sent, per-friend countdown dates and posts. ReadFromJson first lets the base read levels and
 * bags. It then fills each of these from its own field of the same JSON object.
 */
using System;
using System.Collections.Generic;
using JsonObject;
using UnityEngine;

namespace ServerDataModel
{
    public class BasePlayerData : BaseLevelsContainer
    {
        public SocialMailData requests;
        public ResponseSocialMailData responses;
        public List<String> already_sent_keys;

        public Dictionary<string, DateTime> countdown_requested_lives;
        public PostsData posts;

        private const string REQUESTS = "requests";
        private const string RESPONSES = "responses";
        private const string ALREADY_SENT_KEYS = "already_sent_keys";
        /// <summary>
        /// The JSON field read into countdown_requested_lives is "countdown_sent_lives".
        /// </summary>
        private const string COUNTDOWN_REQUESTED_LIVES = "countdown_sent_lives";
        private const string POSTS_KEY = "posts";
        private const string MOBILE_TOYS = "mobileToys";

        public BasePlayerData()
            : base()
        {
            requests = new SocialMailData();
            responses = new ResponseSocialMailData();
            already_sent_keys = new List<string>();
            countdown_requested_lives = new Dictionary<string, DateTime>();
            posts = new PostsData();
        }
        public override void ReadFromJson(JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            requests.ReadFromJson(jsonObject.ToJSON(REQUESTS));
            responses.ReadFromJson(jsonObject.ToJSON(RESPONSES));

            string[] alreadySentKeys = jsonObject.ToArray<string>(ALREADY_SENT_KEYS);

            // Items are appended, never replaced, so reading twice into one instance doubles the
            // list.
            foreach (var item in alreadySentKeys)
            {
                already_sent_keys.Add(item);
            }

            object coutdownRequestLiveField = null;
            if (jsonObject.fields.ContainsKey(COUNTDOWN_REQUESTED_LIVES))
            {
                coutdownRequestLiveField = jsonObject.fields[COUNTDOWN_REQUESTED_LIVES];
                // If the field exists but is not a JSON object, the cast gives null and the
                // countdown map stays empty.
                JSON countDownFriends = coutdownRequestLiveField as JSON;

                if (countDownFriends != null)
                {
                    foreach (var item in countDownFriends.fields)
                    {
                        long assignDate = 0;
                        // Each value is turned into text and parsed as a long, and entries that do
                        // not parse are skipped. The rest are converted by
                        // SyncResponse.UnixTimeStampToDateTime and keyed by their JSON field name.
                        if (long.TryParse(item.Value.ToString(), out assignDate))
                        {
                            countdown_requested_lives.Add(item.Key, SyncResponse.UnixTimeStampToDateTime(assignDate));
                        }
                    }
                }
            }

            posts.ReadFromJson(jsonObject.ToJSON(POSTS_KEY));
        }

    }
}
