/*
 * Turns the JSON "changes" object of an update description into a per-language message table. Only
 * the English and Russian entries are read, one dictionary entry each.
 */
using System.Collections.Generic;
using JsonObject;

namespace ApplicationUpdate
{
    public class ApplicationUpdateChangesInfo
    {
        private const string EN_KEY = "en";
        private const string RU_KEY = "ru";

        public Dictionary<Language.LangType, string> Messages = new Dictionary<Language.LangType, string>();

        public ApplicationUpdateChangesInfo(JSON json)
        {
            Messages.Add(Language.LangType.EN, json.ToString(EN_KEY));
            Messages.Add(Language.LangType.RU, json.ToString(RU_KEY));
        }
    }
}
