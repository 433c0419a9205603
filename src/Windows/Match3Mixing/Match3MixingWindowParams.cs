/*
 * Holds the action that the mixing window runs once it has finished closing.
 */
namespace Windows.Match3Mixing
{
    using System;
    
    public class Match3MixingWindowParams : IWindowParams
    {
        public readonly Action OnClosed;
        
        
        public Match3MixingWindowParams(Action onClosed)
        {
            OnClosed = onClosed;
        }
    }
}
