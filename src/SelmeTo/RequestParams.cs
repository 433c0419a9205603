/*
 * Holds the request URL, an optional POST body and a timeout in seconds that defaults to 20.
 */
namespace SelmeTo
{
    public class RequestParams
    {
        private const float TIME_OUT = 20f;
        public float Timeout = TIME_OUT;
        public byte[] PostData;
        public string Url;
    }
}
