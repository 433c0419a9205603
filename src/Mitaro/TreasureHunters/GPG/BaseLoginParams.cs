/*
 * Base for login requests, carrying an Action<bool> callback supplied by the caller.
 */
using System;

namespace Mitaro.TreasureHunters.GPG
{
    public class BaseLoginParams
    {
        public Action<bool> Callback;

        public BaseLoginParams(Action<bool> callback)
        {
            Callback = callback;
        }
    }
}
