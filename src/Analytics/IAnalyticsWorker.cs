/*
 * Sink for analytics events; its single argument is annotated NotNull.
 */
using JetBrains.Annotations;

namespace Analytics
{
    public interface IAnalyticsWorker
    {
        void SendObject([NotNull] IAnalyticsEvent @object);
    }
}
