namespace Events
{
    /// <summary>
    /// The game's own code, written from its handler: a viral quest was completed. Marker event
    /// with no payload.
    /// </summary>
    public class ViralQuestCompletedEvent
    {
    }
}
