/*
 * Inputs for the clear-field window: the type offered and a callback receiving that type with the
 * user's choice.
 */
using System;
using Windows.ClearField;

namespace Windows
{
    public class ClearFieldWindowParams : BaseWindowParams
    {
        public ClearFieldType Type;
        public Action<ClearFieldType, ClearFieldResult> Callback;

        public ClearFieldWindowParams(ClearFieldType type, Action<ClearFieldType, ClearFieldResult> callback)
        {
            Type = type;
            Callback = callback;
        }
    }
}
