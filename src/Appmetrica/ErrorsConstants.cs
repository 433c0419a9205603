/*
 * Fixed error-message strings. Being const, their values are copied into calling code at compile
 * time.
 */
namespace Appmetrica
{
    public static class ErrorsConstants
    {
        public const string NULL_ACCESS_TOKEN_IN_FB_RESULT = "Null access token in fb result";
        public const string CROSS_PROMO_JSON_PARSING_EXCEPTION = "Cross promo parsing";
        public const string WRONG_TYPE_NAME_IN_PLAYER_PREFS_DATA = "Wrong type name in player prefs data";
    }
}
