// The game's own code, written from its callers: the VK/OK/Facebook adapters, the social loginer and the
// invite, request and wall senders read Code and Text; the windows compare Code with 10 (success).
namespace SocialNetworks.Adapters.SocialUtils
{
    /// <summary>
    /// Result of a social call: a code from SocialResponseCodes (success is 10) and a text.
    /// </summary>
    public class Response
    {
        public const int RESULT_STATUS_OK = SocialResponseCodes.SUCCESS;
        public const int RESULT_STATUS_FAILURE = SocialResponseCodes.HTTP_ERROR;
        public const int RESULT_STATUS_TIMEOUT = SocialResponseCodes.TIMEOUT;
        public const int RESULT_STATUS_CANCEL = SocialResponseCodes.CANCEL;

        public int Code;
        public string Text;

        public bool IsSuccess
        {
            get { return Code == RESULT_STATUS_OK; }
        }

        public Response()
        {
        }

        public Response(int code, string text = null)
        {
            Code = code;
            Text = text;
        }
    }
}
