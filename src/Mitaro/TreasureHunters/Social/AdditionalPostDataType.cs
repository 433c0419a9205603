/*
 * Post fields: AppTitle 0, AppText 1, ActionText 2, Text 3.
 */
namespace Mitaro.TreasureHunters.Social
{
    public enum AdditionalPostDataType
    {
        AppTitle,
        AppText,
        ActionText,
        Text
    }
}
