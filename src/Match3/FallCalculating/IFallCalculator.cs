/*
 * Runs item falling and reports when it finishes through a callback that takes a bool.
 */
using System;

namespace Match3.FallCalculating
{
    public interface IFallCalculator
    {
        void Fall(Action<bool> onFallFinished);
    }
}
