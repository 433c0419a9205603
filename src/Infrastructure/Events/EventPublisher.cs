// The game's own event publisher (no file of the project held it), written from its callers: about 550
// EventPublisher.Publish(new SomeEvent(...)) calls, and the scene installers bind it with BindAllInterfacesToSingle.

/// <summary>
/// Sends an event to every handler subscribed for its type, in handler order. A handler removed
/// while the event is being delivered is not reached; one added meanwhile gets the next event.
/// </summary>
public class EventPublisher
{
    public static void Publish<T>(T eventMessage)
    {
        foreach (var subscription in EventSubscriptions.GetSubscriptions(typeof(T)))
        {
            if (subscription.IsActive)
            {
                ((IEventHandler<T>) subscription.Handler).Handle(eventMessage);
            }
        }
    }
}

/// <summary>
/// someEvent.Publish() publishes the event as EventPublisher.Publish(someEvent) does (the level editor's tools call it
/// this way).
/// </summary>
public static class EventExtensions
{
    public static void Publish<T>(this T eventMessage) where T : IEvent
    {
        EventPublisher.Publish(eventMessage);
    }
}
