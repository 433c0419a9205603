/*
 * Base for analytics controllers. SendEvent passes each event to every worker in _workers, and
 * subclasses supply the log context and the logging.
 */
using System.Collections.Generic;
using Zenject;

namespace Analytics
{
    public abstract class AnalyticsController : IInitializable
    {
        protected readonly AnalyticsConfig _analyticsConfig;
        /// <summary>
        /// Not assigned here, so a subclass must fill it before SendEvent runs, or the foreach has
        /// no list to walk.
        /// </summary>
        protected List<IAnalyticsWorker> _workers;

        public AnalyticsController(AnalyticsConfig analyticsConfig)
        {
            _analyticsConfig = analyticsConfig;
        }

        /// <summary>
        /// Empty by default so that subclasses can hook Zenject's initialization.
        /// </summary>
        public virtual void Initialize()
        {
        }

        protected void SendEvent<T>(T @event) where T : AnalyticsEvent
        {
            foreach (var worker in _workers)
            {
                worker.SendObject(@event);
            }
        }

        protected abstract LogContext GetLogContext();
        protected abstract void LogEvent<T>(T @event) where T : AnalyticsEvent;
    }
}
