// Stand-in for the game's own servers and the Facebook Graph API, started by the tests and by Program (a run of the
// game): a small HTTP listener on 127.0.0.1 that Use() points the game at (GAME_SERVER_URL, PAYMENTS_SERVER_URL,
// FACEBOOK_GRAPH_URL). Only tests call GetPlayer, SetLevel, AddFacebookUser and AddStorePurchase (friends' progress on
// the map: SetLevel, then friends/get_best_friends).
// - The game server (ServerConnector posts one JSON message {method, ppid, session, params} to the root) keeps each
//   player's progress and friends' mail: authentication/start opens a session, player/sync merges the sent
//   levels_complete into the saved ones (the best score, stars and wins of each level, as the game merges them) and
//   answers {sync: {levels_complete, requests, responses, countdown_sent_lives, ...}, server_time}; user_events/post
//   (get_life asks friends for a life), user_events/gift_life_friends_today (gives friends a life),
//   user_events/request_accept (sends the life a friend asked for) and user_events/response_accept (takes the lives
//   friends sent) move the mail between players; friends/get_best_friends gives the friends' results on a level.
//   A message whose session is not the player's current one gets error_id 2 (session expired). Every answer to a
//   player's message carries data.player.session, which the game reads from each one.
// - The payment check server (GooglePlayPaymentCheck: GET /mobile/purchases/?packageName&productId&token&price&orderId)
//   answers as the store's purchase record says: a purchase the store sold (AddStorePurchase) and not yet checked is
//   {purchaseState 0, consumptionState 0, errors []}; a second check of it is consumptionState 1; anything else is refused with
//   {code 400, errors [...]}.
// - The Facebook Graph API (FACEBOOK_GRAPH_URL = <url>facebook; FacebookMobileAdapter reads /me, /me/friends and
//   /me/invitable_friends with the access token the test user of the Facebook SDK stand-in signs in with): a user's
//   profile, the friends who play (those added with a token) and the ones to invite.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Servers
{
    public class GameServerStandIn : LocalHttpStandIn
    {
        public const int SESSION_EXPIRED = 2;

        public class Player
        {
            public string Ppid;
            public long Session;
            public List<string> Friends = new List<string>();
            // season -> level -> {score, stars, wins}
            public Dictionary<int, Dictionary<int, int[]>> Levels = new Dictionary<int, Dictionary<int, int[]>>();
            public HashSet<int> PaywallWins = new HashSet<int>();
            public List<string> LifeRequests = new List<string>();
            public List<string> LivesSent = new List<string>();
            public List<string> LifeGifts = new List<string>();
            public Dictionary<string, long> CountdownSentLives = new Dictionary<string, long>();
        }

        private readonly Dictionary<string, Player> _players = new Dictionary<string, Player>();
        private readonly Dictionary<string, bool> _storePurchases = new Dictionary<string, bool>();
        private readonly Dictionary<string, JObject> _facebookUsers = new Dictionary<string, JObject>();
        private readonly Dictionary<string, string> _facebookTokens = new Dictionary<string, string>();
        private readonly Dictionary<string, string[]> _facebookFriends = new Dictionary<string, string[]>();
        private readonly Random _random = new Random();

        /// <summary>Every game server method and payment check asked, in order.</summary>
        public readonly List<string> Requests = new List<string>();
        /// <summary>Points the game's server and payment check settings at this listener.</summary>
        public GameServerStandIn Use()
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", Url);
            Environment.SetEnvironmentVariable("PAYMENTS_SERVER_URL", Url.TrimEnd('/'));
            Environment.SetEnvironmentVariable("FACEBOOK_GRAPH_URL", Url + "facebook");
            Environment.SetEnvironmentVariable("VK_API_URL", Url + "vk/method/");
            return this;
        }

        public Player GetPlayer(string ppid)
        {
            lock (_players)
            {
                Player player;
                if (!_players.TryGetValue(ppid, out player))
                {
                    player = new Player { Ppid = ppid };
                    _players[ppid] = player;
                }
                return player;
            }
        }

        public void SetLevel(string ppid, int season, int level, int score, int stars, int wins)
        {
            lock (_players)
            {
                Dictionary<int, int[]> levels = SeasonOf(GetPlayer(ppid), season);
                levels[level] = new[] { score, stars, wins };
            }
        }

        /// <summary>A Facebook user; one with an access token plays the game, the others can be invited.</summary>
        public void AddFacebookUser(string id, string firstName, string token, params string[] friendIds)
        {
            lock (_facebookUsers)
            {
                _facebookUsers[id] = new JObject
                {
                    ["id"] = id, ["first_name"] = firstName, ["last_name"] = "Test", ["name"] = firstName + " Test", ["gender"] = "female",
                    ["picture"] = new JObject { ["data"] = new JObject { ["url"] = Url + "facebook/" + id + ".png" } }
                };
                _facebookFriends[id] = friendIds;
                if (token != null)
                {
                    _facebookTokens[token] = id;
                }
            }
        }

        /// <summary>The store's record of a purchase it sold, which the payment check server reads.</summary>
        public void AddStorePurchase(string productId, string token)
        {
            lock (_storePurchases)
            {
                _storePurchases[productId + "/" + token] = false;
            }
        }

        protected override void Answer(HttpListenerContext context)
        {
            JObject answer;
            try
            {
                if (context.Request.Url.AbsolutePath == "/mobile/purchases/")
                {
                    answer = CheckPurchase(context.Request.QueryString);
                }
                else if (context.Request.Url.AbsolutePath.StartsWith("/facebook/"))
                {
                    answer = Graph(context.Request.Url.AbsolutePath.Substring("/facebook".Length), context.Request.QueryString["access_token"]);
                }
                else
                {
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    lock (_players)
                    {
                        answer = Answer(JObject.Parse(body));
                    }
                }
            }
            catch (Exception e)
            {
                answer = Error(e.Message, 1);
            }
            if (answer["error"] is JObject && context.Request.Url.AbsolutePath.StartsWith("/facebook/"))
            {
                context.Response.StatusCode = 400;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString());
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private JObject Answer(JObject message)
        {
            string method = (string) message["method"];
            Requests.Add(method);
            var @params = (JObject) message["params"] ?? new JObject();
            Player player = GetPlayer((string) message["ppid"]);
            if (method == "authentication/start")
            {
                if (string.IsNullOrEmpty((string) @params["access_token"]))
                {
                    return Error("no access token", 1);
                }
                player.Friends = @params["friends"].Select(f => (string) f).ToList();
                player.Session = _random.Next(1, int.MaxValue);
                return Success(new JObject(), player);
            }
            if ((long?) message["session"] != player.Session || player.Session == 0)
            {
                return Error("session expired", SESSION_EXPIRED);
            }
            var friends = (@params["params"] ?? @params["ppids"] ?? @params["friends"] ?? new JArray()).Select(f => (string) f).ToList();
            switch (method)
            {
                case "player/sync":
                    Merge(player, (JObject) @params["levels_complete"]);
                    return Success(new JObject { ["sync"] = Sync(player), ["server_time"] = Now() }, player);
                case "user_events/post":
                    foreach (string friend in friends)
                    {
                        GetPlayer(friend).LifeRequests.Add(player.Ppid);
                        player.CountdownSentLives[friend] = Now() + 24 * 3600;
                    }
                    return Success(new JObject(), player);
                case "user_events/gift_life_friends_today":
                    friends.ForEach(friend => GetPlayer(friend).LifeGifts.Add(player.Ppid));
                    return Success(new JObject(), player);
                case "user_events/request_accept":
                    foreach (string friend in friends.Where(player.LifeRequests.Contains))
                    {
                        player.LifeRequests.Remove(friend);
                        GetPlayer(friend).LivesSent.Add(player.Ppid);
                    }
                    return Success(new JObject(), player);
                case "user_events/response_accept":
                    List<string> mail = (string) @params["category"] == "life_gift" ? player.LifeGifts : player.LivesSent;
                    friends.ForEach(friend => mail.Remove(friend));
                    return Success(new JObject(), player);
                case "friends/get_best_friends":
                    int season = (int) @params["season"], level = (int) @params["level"];
                    var data = new JArray();
                    foreach (Player friend in player.Friends.Select(GetPlayer).Where(f => SeasonOf(f, season).ContainsKey(level)))
                    {
                        data.Add(new JObject { ["ppid"] = friend.Ppid, ["data"] = LevelJson(SeasonOf(friend, season)[level]) });
                    }
                    return Success(new JObject { ["data"] = data }, null);
                default:
                    return Error("unknown method " + method, 1);
            }
        }

        // The best of each level's score, stars and wins, and every won paywall, are kept.
        private static void Merge(Player player, JObject levelsComplete)
        {
            foreach (KeyValuePair<string, JToken> season in levelsComplete ?? new JObject())
            {
                Dictionary<int, int[]> levels = SeasonOf(player, int.Parse(season.Key));
                foreach (KeyValuePair<string, JToken> level in (JObject) season.Value["levels"] ?? new JObject())
                {
                    int[] sent = { (int) level.Value["score"], (int) level.Value["stars"], (int) level.Value["wins"] };
                    int[] kept;
                    levels[int.Parse(level.Key)] = levels.TryGetValue(int.Parse(level.Key), out kept)
                        ? kept.Zip(sent, Math.Max).ToArray()
                        : sent;
                }
                if ((bool?) season.Value["paywall_level"]?["Win"] == true)
                {
                    player.PaywallWins.Add(int.Parse(season.Key));
                }
            }
        }

        private static JObject Sync(Player player)
        {
            var levelsComplete = new JObject();
            foreach (int season in player.Levels.Keys.Union(player.PaywallWins))
            {
                var levels = new JObject();
                foreach (KeyValuePair<int, int[]> level in SeasonOf(player, season))
                {
                    levels[level.Key.ToString()] = LevelJson(level.Value);
                }
                levelsComplete[season.ToString()] = new JObject
                {
                    ["levels"] = levels, ["paywall_level"] = new JObject { ["Win"] = player.PaywallWins.Contains(season) }
                };
            }
            var countdowns = new JObject();
            foreach (KeyValuePair<string, long> countdown in player.CountdownSentLives)
            {
                countdowns[countdown.Key] = countdown.Value;
            }
            return new JObject
            {
                ["levels_complete"] = levelsComplete,
                ["opened_bags"] = new JObject(),
                ["requests"] = new JObject { ["get_life"] = new JArray(player.LifeRequests), ["get_keys"] = new JArray() },
                ["responses"] = new JObject
                {
                    ["get_life"] = Mail(player.LivesSent), ["life_gift"] = Mail(player.LifeGifts), ["get_keys"] = new JArray(),
                    ["invited_friends"] = new JArray(), ["get_boosters"] = new JArray()
                },
                ["already_sent_keys"] = new JArray(),
                ["countdown_sent_lives"] = countdowns,
                ["posts"] = new JObject { ["get_life"] = player.LifeRequests.Count }
            };
        }

        private JObject CheckPurchase(System.Collections.Specialized.NameValueCollection query)
        {
            string key = query["productId"] + "/" + query["token"];
            Requests.Add("mobile/purchases " + query["productId"]);
            lock (_storePurchases)
            {
                bool consumed;
                if (string.IsNullOrEmpty(query["packageName"]) || !_storePurchases.TryGetValue(key, out consumed))
                {
                    return new JObject
                    {
                        ["code"] = 400,
                        ["errors"] = new JArray(new JObject { ["reason"] = "invalid", ["message"] = "The purchase token does not match the product ID." })
                    };
                }
                _storePurchases[key] = true;
                return new JObject { ["purchaseState"] = 0, ["consumptionState"] = consumed ? 1 : 0, ["errors"] = new JArray() };
            }
        }

        private JObject Graph(string path, string token)
        {
            lock (_facebookUsers)
            {
                string id;
                if (token == null || !_facebookTokens.TryGetValue(token, out id))
                {
                    return new JObject { ["error"] = new JObject { ["message"] = "Invalid OAuth access token.", ["code"] = 190 } };
                }
                if (path == "/me")
                {
                    return _facebookUsers[id];
                }
                bool playing = path == "/me/friends";
                var friends = _facebookFriends[id].Where(f => _facebookTokens.ContainsValue(f) == playing).Select(f => _facebookUsers[f]);
                return new JObject { ["data"] = new JArray(friends), ["paging"] = new JObject() };
            }
        }

        private static Dictionary<int, int[]> SeasonOf(Player player, int season)
        {
            if (!player.Levels.ContainsKey(season))
            {
                player.Levels[season] = new Dictionary<int, int[]>();
            }
            return player.Levels[season];
        }

        private static JObject LevelJson(int[] level)
        {
            return new JObject { ["attempts"] = 0, ["not_finishing"] = 0, ["score"] = level[0], ["stars"] = level[1], ["wins"] = level[2] };
        }

        private static JArray Mail(IEnumerable<string> senders)
        {
            return new JArray(senders.Select(ppid => new JObject { ["ppid"] = ppid, ["accepted"] = false }));
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        // Every answer of a player's request carries the player's session, as the game reads it from each one.
        private static JObject Success(JObject answer, Player player)
        {
            answer["success"] = true;
            if (player != null)
            {
                answer["data"] = new JObject { ["player"] = new JObject { ["session"] = player.Session } };
            }
            return answer;
        }

        private static JObject Error(string text, int id)
        {
            return new JObject { ["success"] = false, ["error"] = new JObject { ["message"] = text, ["error_id"] = id }, ["data"] = new JArray() };
        }

        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            Environment.SetEnvironmentVariable("PAYMENTS_SERVER_URL", null);
            Environment.SetEnvironmentVariable("FACEBOOK_GRAPH_URL", null);
            Environment.SetEnvironmentVariable("VK_API_URL", null);
            base.Dispose();
        }
    }
}
