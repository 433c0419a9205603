/*
 * Carries the field type the clear-field window offers and the callback that receives that type
 * together with the user's cancel or buy result.
 */
using System;

namespace Mitaro.TreasureHunters.Windows.ClearField
{
    public class ClearFieldWindowParams : BaseWindowParams
    {
        public ClearFieldType Type;
        public Action<ClearFieldType, ClearFieldResult> Callback;

        public ClearFieldWindowParams(ClearFieldType type, Action<ClearFieldType,ClearFieldResult> callback)
        {
            Type = type;
            Callback = callback;
        }

    }
}
