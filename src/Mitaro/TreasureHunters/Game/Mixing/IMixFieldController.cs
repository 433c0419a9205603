/*
 * Mixes the field with a completion callback and reports IsMixing.
 */
using System;

namespace Mitaro.TreasureHunters.Game.Mixing
{
    public interface IMixFieldController
    {
        bool IsMixing { get; }
        void MixField(Action callback);
    }
}
