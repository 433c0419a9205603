/*
 * Holds the callback that a moves section invokes with the request result after it closes the
 * window.
 */
using System;

namespace Windows.AskForMoves
{
    public class AskForMovesWindowParams : IWindowParams
    {
        public readonly Action<bool> OnClose;

        public AskForMovesWindowParams(Action<bool> onClose)
        {
            OnClose = onClose;
        }
    }
}
