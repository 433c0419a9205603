namespace Events
{
    /// <summary>
    /// The game's own code, written from its handler: a season offer was bought. Marker event with
    /// no payload.
    /// </summary>
    public class SeasonOfferPurchasedEvent
    {
    }
}
