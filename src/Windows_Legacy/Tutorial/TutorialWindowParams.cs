/*
 * Carries an optional action that TutorialWindow invokes when it closes.
 */
using System;

namespace Windows_Legacy.Tutorial
{
    public class TutorialWindowParams : BaseWindowParams
    {
        public Action Callback;

        public TutorialWindowParams(Action callback)
        {
            Callback = callback;
        }
    }
}
