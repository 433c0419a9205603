/*
 * Mixes the field with a callback; withAnimation is true when omitted.
 */
using System;

namespace Game_Legacy.Mixing
{
    public interface IMixFieldController
    {
        bool IsMixing { get; }
        void MixField(Action callback, bool withAnimation = true);
    }
}
