// The game's own event handler interface (no file of the project held it), written from its callers: every class
// under src/**/EventHandlers/ implements it once per event type it handles.

/// <summary>
/// Handles one event type; EventSubscriptions.Add builds the handler through the container and
/// EventPublisher.Publish calls Handle for every published T.
/// </summary>
public interface IEventHandler<T>
{
    void Handle(T eventMessage);
}

/// <summary>
/// Marker of an event class; events are plain classes, most of them do not carry it.
/// </summary>
public interface IEvent
{
}
