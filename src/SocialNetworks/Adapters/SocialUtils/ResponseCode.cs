// The game's own code, written from its callers: the Facebook adapter casts these to Response.Code.
namespace SocialNetworks.Adapters.SocialUtils
{
    /// <summary>
    /// Response codes by name, with the values of SocialResponseCodes.
    /// </summary>
    public enum ResponseCode
    {
        Success = SocialResponseCodes.SUCCESS,
        Fail = SocialResponseCodes.UNKNOWN_ERROR,
        Error = SocialResponseCodes.HTTP_ERROR,
        Timeout = SocialResponseCodes.TIMEOUT,
        Canceled = SocialResponseCodes.CANCEL
    }
}
