// The game's own code, written from its callers: the server client, the social senders, the version check
// and the shop ask Internet.IsConnected() before a network call.
using UnityEngine;

namespace Internets
{
    /// <summary>
    /// Whether the device can reach the network now.
    /// </summary>
    public static class Internet
    {
        public static bool IsConnected()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
}
