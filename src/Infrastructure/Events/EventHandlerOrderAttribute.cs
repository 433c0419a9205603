// The game's own ordering attribute for event handlers (no file of the project held it), written from its callers
// ([EventHandlerOrder(-10)], [EventHandlerOrder(-99999)] on analytics handlers that must run first).
using System;

/// <summary>
/// Handlers of one event run in ascending order; handlers without the attribute have order 0,
/// and handlers of the same order run in the order they were added.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = true)]
public class EventHandlerOrderAttribute : Attribute
{
    public int Order { get; private set; }

    public EventHandlerOrderAttribute(int order)
    {
        Order = order;
    }
}
