/// <summary>
/// Day counts for a periodic season offer read from JSON: the cycle length and how long after a
/// cycle's start the offer ends.
/// </summary>
public class SeasonOfferPeriodData
{
    private const string DAYS_UNTIL_START_KEY = "days_until_start";
    private const string DAYS_UNTIL_END_KEY = "days_until_end";

    public float DaysUntilStart;
    public float DaysUntilEnd;

    public SeasonOfferPeriodData(JsonObject.JSON json)
    {
        DaysUntilStart = json.ToFloat(DAYS_UNTIL_START_KEY);
        DaysUntilEnd = json.ToFloat(DAYS_UNTIL_END_KEY);
    }
}
