/*
 * Base parameters shared by request windows: the Type that selects the shown group, and a bool
 * callback that RequestWindow invokes on close for moves requests.
 */
using System;

namespace Windows.Request
{
    public abstract class RequestWindowParams : BaseWindowParams
    {
        public RequestWindowType Type;
        public Action<bool> Callback;

        public RequestWindowParams(RequestWindowType type, Action<bool> callback)
        {
            Type = type;
            Callback = callback;
        }
    }
}
