/*
 * Pairs request parameters with an optional callback for the reply or error string.
 */
using System;

namespace SelmeTo
{
    public class ManagedRequest
    {
        public RequestParams RequestParams = new RequestParams();
        public Action<string> Callback;
    }
}
