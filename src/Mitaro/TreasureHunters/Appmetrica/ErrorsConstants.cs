/*
 * Holds fixed error message texts as const strings, which the compiler copies into every caller.
 */
namespace Mitaro.TreasureHunters.Appmetrica
{
    public static class ErrorsConstants
    {
        public const string NULL_ACCESS_TOKEN_IN_FB_RESULT = "Null access token in fb result";
        public const string CROSS_PROMO_JSON_PARSING_EXCEPTION = "Cross promo parsing";
    }
}
