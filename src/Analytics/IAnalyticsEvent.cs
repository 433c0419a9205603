/*
 * Analytics event contract with three serialized forms; only the string-dictionary form is
 * annotated NotNull.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Analytics
{
    public interface IAnalyticsEvent
    {
        string ToJsonString();

        [NotNull]
        Dictionary<string, string> ToStringDictionary();

        Dictionary<string, object> ToDictionary();
    }
}
