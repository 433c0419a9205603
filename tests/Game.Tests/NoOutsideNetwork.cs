using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;

namespace Game.Tests
{
    // The game's code names outside servers (cross-promo, update, payment hosts); the tests point the ones they use at
    // stand-ins on 127.0.0.1. Every other request goes to a closed local port, so no test reaches past this machine.
    internal static class NoOutsideNetwork
    {
        [ModuleInitializer]
        internal static void Close()
        {
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9") { BypassProxyOnLocal = true };
        }
    }
}
