/*
 * Request window parameters for a moves request; adds nothing beyond the base type and callback.
 */
using System;

namespace Windows.Request
{
    public class RequestWindowMovesParams : RequestWindowParams
    {
        public RequestWindowMovesParams(RequestWindowType type, Action<bool> callback) : base(type, callback)
        {
        }
    }
}
