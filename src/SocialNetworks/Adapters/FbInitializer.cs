// The game's own code, written from its callers: FbAdapter asks whether the Facebook SDK is ready and
// otherwise waits for OnInitialized before it signs in.
using System;
using Facebook.Unity;

namespace SocialNetworks.Adapters
{
    /// <summary>
    /// Starts the Facebook SDK once and tells the waiting callers when it is ready.
    /// </summary>
    public static class FbInitializer
    {
        public static event Action OnInitialized;

        public static bool IsInitialized()
        {
            return FB.IsInitialized;
        }

        public static void Initialize()
        {
            if (FB.IsInitialized)
            {
                return;
            }
            FB.Init(() =>
            {
                var handlers = OnInitialized;
                OnInitialized = null;
                if (handlers != null)
                {
                    handlers();
                }
            });
        }
    }
}
