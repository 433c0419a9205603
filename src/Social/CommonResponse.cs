namespace Social
{
    /// <summary>
    /// Response codes the VK adapter puts in BaseResponse.Code; the values are those of BaseResponse
    /// (success 10, HTTP error -11, timeout -12) plus -13 for a login the player cancelled.
    /// </summary>
    public static class CommonResponse
    {
        public const int NOT_ERROR = BaseResponse.UNKNOWN_ERROR;
        public const int SUCCESS_FIELD_VALUE = BaseResponse.CODE_SUCCESS;
        public const int ERROR_WHEN_REQUEST = BaseResponse.CODE_HTTP_ERROR;
        public const int TIMEOUT_ERROR = BaseResponse.CODE_TIMEOUT;
        public const int CANCEL_ERROR = -13;
    }
}
