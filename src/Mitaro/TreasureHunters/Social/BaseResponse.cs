/*
 * Response text plus a code. Code starts as UNKNOWN_ERROR (0) until it is set; success is 10, and
 * timeout and HTTP error are negative.
 */
namespace Mitaro.TreasureHunters.Social
{
    public class BaseResponse
    {
        public string Text;
        public int Code = UNKNOWN_ERROR;

        public const int UNKNOWN_ERROR = 0;
        public const int CODE_SUCCESS = 10;
        public const int CODE_TIMEOUT = -12;
        public const int CODE_HTTP_ERROR = -11;
    }
}
