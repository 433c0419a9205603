// The game's own event subscription registry (no file of the project held it), written from its callers:
// EventSubscriptions.Add<THandler>() / Remove<THandler>() in controllers and windows, and one
// BindAllInterfacesToSingle<EventSubscriptions>() in the project installer and in each scene installer.
using System;
using System.Collections.Generic;
using System.Reflection;
using Zenject;

/// <summary>
/// Keeps the subscribed event handlers. Each container that binds it gets its own instance, made
/// with that container's other initializables; the newest live one builds the handlers that are
/// added (so a scene's handlers get the scene's objects), and when its container is disposed
/// the handlers it built are removed with it.
/// </summary>
public class EventSubscriptions : IInitializable, IDisposable
{
    internal class Subscription
    {
        private object _handler;
        private readonly Dictionary<EventSubscriptions, object> _sceneHandlers = new Dictionary<EventSubscriptions, object>();
        public Type HandlerType;
        public int Order;
        public EventSubscriptions Owner;
        public bool IsActive = true;

        /// <summary>
        /// A handler an older scope added (the project's) reaches the open scene's objects too: while a newer scope
        /// is live, it is delivered through its own copy built by that scene's container (window prefabs
        /// instantiated through it, the scene's top panels).
        /// </summary>
        public object Handler
        {
            get
            {
                var scope = LiveScopes[LiveScopes.Count - 1];
                if (scope == Owner)
                {
                    return _handler;
                }
                object handler;
                if (!_sceneHandlers.TryGetValue(scope, out handler))
                {
                    handler = scope._container.Instantiate(HandlerType);
                    _sceneHandlers.Add(scope, handler);
                }
                return handler;
            }
            set { _handler = value; }
        }

        public void Forget(EventSubscriptions scope)
        {
            _sceneHandlers.Remove(scope);
        }
    }

    private static readonly List<EventSubscriptions> LiveScopes = new List<EventSubscriptions>();
    private static readonly Dictionary<Type, List<Subscription>> ByEventType = new Dictionary<Type, List<Subscription>>();
    private static readonly List<Subscription> All = new List<Subscription>();

    private readonly DiContainer _container;

    /// <summary>
    /// Registers at construction, so it is ready before any Initialize of its container runs.
    /// </summary>
    public EventSubscriptions(DiContainer container)
    {
        _container = container;
        LiveScopes.Add(this);
    }

    public void Initialize()
    {
    }

    public void Dispose()
    {
        for (int i = All.Count - 1; i >= 0; i--)
        {
            All[i].Forget(this);
            if (All[i].Owner == this)
            {
                Unsubscribe(All[i]);
            }
        }
        LiveScopes.Remove(this);
    }

    /// <summary>
    /// Builds one THandler through the container and subscribes it to every event type it
    /// handles. A handler type already subscribed stays as it is.
    /// </summary>
    public static void Add<THandler>()
    {
        var handlerType = typeof(THandler);
        if (All.Exists(s => s.HandlerType == handlerType))
        {
            return;
        }
        if (LiveScopes.Count == 0)
        {
            throw new InvalidOperationException("EventSubscriptions.Add<" + handlerType.Name + ">: no container has bound EventSubscriptions");
        }
        var owner = LiveScopes[LiveScopes.Count - 1];
        var orderAttribute = handlerType.GetCustomAttribute<EventHandlerOrderAttribute>(true);
        var subscription = new Subscription
        {
            Handler = owner._container.Instantiate<THandler>(),
            HandlerType = handlerType,
            Order = orderAttribute != null ? orderAttribute.Order : 0,
            Owner = owner
        };
        All.Add(subscription);
        foreach (var contract in handlerType.GetInterfaces())
        {
            if (contract.IsGenericType && contract.GetGenericTypeDefinition() == typeof(IEventHandler<>))
            {
                var eventType = contract.GetGenericArguments()[0];
                List<Subscription> list;
                if (!ByEventType.TryGetValue(eventType, out list))
                {
                    list = new List<Subscription>();
                    ByEventType.Add(eventType, list);
                }
                int index = list.Count;
                while (index > 0 && list[index - 1].Order > subscription.Order)
                {
                    index--;
                }
                list.Insert(index, subscription);
            }
        }
    }

    /// <summary>
    /// Unsubscribes the THandler added before; it is no longer reached, even by an event being
    /// delivered right now.
    /// </summary>
    public static void Remove<THandler>()
    {
        var subscription = All.Find(s => s.HandlerType == typeof(THandler));
        if (subscription != null)
        {
            Unsubscribe(subscription);
        }
    }

    /// <summary>
    /// A copy of the subscriptions of one event type in handler order, so handlers may add or
    /// remove subscriptions while an event is delivered.
    /// </summary>
    internal static List<Subscription> GetSubscriptions(Type eventType)
    {
        List<Subscription> list;
        return ByEventType.TryGetValue(eventType, out list) ? new List<Subscription>(list) : new List<Subscription>();
    }

    private static void Unsubscribe(Subscription subscription)
    {
        subscription.IsActive = false;
        All.Remove(subscription);
        foreach (var list in ByEventType.Values)
        {
            list.Remove(subscription);
        }
    }
}
