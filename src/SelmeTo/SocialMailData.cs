/*
 * Reads pending life requests from the get_life array of player id strings, turning each id into
 * an unaccepted mail item.
 */
using System.Collections.Generic;
using SelmeTo.JsonObject;

namespace SelmeTo
{
    public class SocialMailData
    {
        private const string GET_LIFE = "get_life";
        public readonly List<BaseSocialMailItem> GetLife = new List<BaseSocialMailItem>();

        public virtual void ReadFromJson(JSON jsonObject)
        {
            ReadMailFromArray(jsonObject, GET_LIFE, GetLife);
        }

        /// <summary>
        /// Virtual so that a subclass can read richer entries. Here each string becomes one item
        /// with Accepted set to false.
        /// </summary>
        protected virtual void ReadMailFromArray(JSON root, string key, List<BaseSocialMailItem> result)
        {
            BaseSocialMailItem data;
            var playersId = root.ToArray<string>(key);
            foreach (var playerId in playersId)
            {
                data = new BaseSocialMailItem
                {
                    Accepted = false,
                    Ppid = playerId
                };
                result.Add(data);
            }
        }
    }
}
