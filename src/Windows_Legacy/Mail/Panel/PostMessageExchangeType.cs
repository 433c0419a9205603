/*
 * Marks a post message exchange as a Request (0) or a Response (1).
 */
namespace Windows_Legacy.Mail.Panel
{
    public enum PostMessageExchangeType
    {
        Request,
        Response
    }
}
