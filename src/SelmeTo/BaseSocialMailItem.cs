/*
 * One social mail entry, holding the other player's id and whether the entry was accepted, read
 * from the ppid and accepted keys.
 */
using SelmeTo.JsonObject;

namespace SelmeTo
{
    public class BaseSocialMailItem
    {
        private const string ACCEPTED_KEY = "accepted";
        private const string PPID_KEY = "ppid";
        public bool Accepted;
        public string Ppid;

        public void ReadFromJson(JSON jsonObject)
        {
            Accepted = jsonObject.ToBoolean(ACCEPTED_KEY);
            Ppid = jsonObject.ToString(PPID_KEY);
        }
    }
}
