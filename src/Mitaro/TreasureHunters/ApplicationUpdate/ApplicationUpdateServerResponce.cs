/*
 * Parses the update server's answer into three nested classes. The answer is shaped as data
 * holding _id, platform, version and a changes object with en and ru texts. Each constructor reads
 * its own keys and passes the nested object on to the next class, so constructing
 * ApplicationUpdateServerResponce builds the whole tree in one call.
 */
using System.Collections.Generic;
using Mitaro.TreasureHunters.Language;
using JsonObject;

namespace Mitaro.TreasureHunters.ApplicationUpdate
{
    public class ApplicationUpdateChangesInfo
    {
        private const string EN_KEY = "en";
        private const string RU_KEY = "ru";

        public Dictionary<LangType, string> Messages = new Dictionary<LangType, string>();

        /// <summary>
        /// Fills exactly two entries, English and Russian. Each instance gets a new dictionary, so
        /// these Adds cannot hit a duplicate key.
        /// </summary>
        public ApplicationUpdateChangesInfo(JSON json)
        {
            Messages.Add(LangType.EN, json.ToString(EN_KEY));
            Messages.Add(LangType.RU, json.ToString(RU_KEY));
        }
    }
    
    public class ApplicationUpdateInfo
    {
        private const string ID_KEY = "_id";
        private const string PLATFORM_KEY = "platform";
        private const string VERSION_KEY = "version";
        private const string CHANGES_KEY = "changes";
        
        public string Id;
        public string Platform;
        public string Version;
        public ApplicationUpdateChangesInfo Changes;

        public ApplicationUpdateInfo(JSON json)
        {
            Id = json.ToString(ID_KEY);
            Platform = json.ToString(PLATFORM_KEY);
            Version = json.ToString(VERSION_KEY);
            Changes = new ApplicationUpdateChangesInfo(json.ToJSON(CHANGES_KEY));
        }
    }
    
    public class ApplicationUpdateServerResponce
    {
        private const string DATA_KEY = "data";
        
        public ApplicationUpdateInfo UpdateInfo;

        public ApplicationUpdateServerResponce(JSON json)
        {
            UpdateInfo = new ApplicationUpdateInfo(json.ToJSON(DATA_KEY));
        }
    }
}
