// Starts the stand-ins for the game's servers on 127.0.0.1 for a run of the game and prints the settings that point
// the game at them, one NAME=value line each, then each request they answer ("[Servers] update /checkVersion?...");
// they answer until the program is stopped (Ctrl-C).
//
//   dotnet run --project stubs/Servers -- --latest-version VERSION
//
// --latest-version VERSION  the version the update server reports as the latest (the game is 1.2.0).
using System;
using System.Collections.Generic;
using System.Threading;

namespace Servers
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2 || args[0] != "--latest-version")
            {
                Console.Error.WriteLine("usage: Servers --latest-version VERSION");
                return 2;
            }
            var game = new GameServerStandIn();
            var update = new UpdateServerStandIn(args[1]);
            var promo = new CrossPromoServerStandIn();
            Console.WriteLine("APPLICATION_UPDATE_SERVER_URL=" + update.Url);
            Console.WriteLine("CROSSPROMO_SERVER_URL=" + promo.Url + "v1");
            Console.WriteLine("GAME_SERVER_URL=" + game.Url);
            Console.WriteLine("PAYMENTS_SERVER_URL=" + game.Url.TrimEnd('/'));
            Console.WriteLine("FACEBOOK_GRAPH_URL=" + game.Url + "facebook");
            int updates = 0, promos = 0, games = 0;
            while (true)
            {
                Thread.Sleep(200);
                Print("update", update.Requests, ref updates);
                Print("cross-promo", promo.Requests, ref promos);
                Print("game", game.Requests, ref games);
            }
        }

        private static void Print(string server, List<string> requests, ref int printed)
        {
            lock (requests)
            {
                for (; printed < requests.Count; printed++)
                {
                    Console.WriteLine("[Servers] " + server + " " + requests[printed]);
                }
            }
        }
    }
}
