namespace Social
{
    /// <summary>
    /// Codes of the network responses that SocialController compares with BaseResponse.Code.
    /// </summary>
    public enum ResponseCodes
    {
        AccessGranted = CommonResponse.SUCCESS_FIELD_VALUE,
        RefreshDataError = CommonResponse.ERROR_WHEN_REQUEST,
        InteractionCancelled = CommonResponse.CANCEL_ERROR
    }
}
