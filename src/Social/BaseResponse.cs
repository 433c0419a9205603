/*
 * Result of a social call: a code from the constants below, plus text.
 */
namespace Social
{
    public class BaseResponse
    {
        public const int UNKNOWN_ERROR = 0;
        public const int CODE_SUCCESS = 10;
        public const int CODE_TIMEOUT = -12;
        public const int CODE_HTTP_ERROR = -11;
        public string Text;
        public int Code;
    }
}
