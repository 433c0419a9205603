/*
 * Sync request whose params are the level-progress container that MainProgressModel fills in
 * SyncImpl before serialization.
 */
using JsonObject;
using Logic.SelmeTo;

namespace SelmeTo
{
    public class SyncMessage : AuthorizedMessage
    {
        public readonly BaseLevelsContainer Params = new BaseLevelsContainer();

        public SyncMessage()
        {
            Method = "player/sync";
        }

        public override JSON ToJson()
        {
            JSON json = base.ToJson();
            json.fields.Add(PARAMS_KEY, Params.ToJsonObject());
            return json;
        }
    }
}
