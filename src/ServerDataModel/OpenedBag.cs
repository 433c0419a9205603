// The game's own code, written from its callers: BaseLevelsContainer reads and writes one per
// season under opened_bags, and UserDataHolder.PrepareMessage creates one.
using JsonObject;

namespace ServerDataModel
{
    /// <summary>
    /// The bags a player opened in one season. The game reads none of its values, so it keeps
    /// what the server sent and writes it back unchanged.
    /// </summary>
    public class OpenedBag
    {
        private JSON _data = new JSON();

        public void ReadFromJson(JSON jsonObject)
        {
            _data = jsonObject;
        }

        public JSON ToJsonObject()
        {
            return _data;
        }
    }
}
