/*
 * Declares an event convertible to JSON or to string- and object-valued dictionaries, plus a
 * worker that sends events.
 */
using System.Collections.Generic;

namespace Analytics_Legacy {
    public interface IAnalyticsEvent {
        string ToJsonString();
        Dictionary<string, string> ToStringDictionary();
        Dictionary<string, object> ToDictionary();
    }
    
    public interface IAnalyticsWorker {
        void SendObject(IAnalyticsEvent @object);
    }
}
