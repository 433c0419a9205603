/*
 * Holds the optional action that LevelTaskWindow invokes when it closes.
 */
using System;

namespace Windows_Legacy.LevelTask
{
    public class LevelTaskWindowParams : BaseWindowParams
    {
        public Action Callback;

        public LevelTaskWindowParams(Action callback)
        {
            Callback = callback;
        }
    }
}
