// Stand-in for the game's PHP server: a small in-memory HTTP server on loopback serving the pages the scripts call.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace GameServer
{
    public class Server
    {
        // Numbers are kept as invariant-culture text, the way they go over the wire.
        private class Player
        {
            public string Uid, Name, Score;
        }

        private class Challenge
        {
            public string Id, From, To, Name, Score, Win = "0", Lost = "0";
            public bool Answered;
        }

        private readonly object gate = new object();
        private readonly List<Player> players = new List<Player>();
        private readonly List<Challenge> challenges = new List<Challenge>();
        private HttpListener listener;

        // Listens on http://127.0.0.1:port/ (0 picks a free loopback port) and returns that base URL.
        public string Start(int port = 0)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            string url = "http://127.0.0.1:" + port + "/";
            HttpListener l = new HttpListener();
            l.Prefixes.Add(url);
            l.Start();
            listener = l;
            new Thread(() => Loop(l)) { IsBackground = true }.Start();
            return url;
        }

        public void Stop()
        {
            listener?.Close();
            listener = null;
        }

        public int PlayerCount
        {
            get { lock (gate) return players.Count; }
        }

        public string HighScore(string uid)
        {
            lock (gate) return Find(uid)?.Score;
        }

        public bool IsAnswered(string challengeId)
        {
            lock (gate) return FindChallenge(challengeId)?.Answered ?? false;
        }

        public string WinOf(string id)
        {
            lock (gate) return FindChallenge(id)?.Win;
        }

        public string LostOf(string id)
        {
            lock (gate) return FindChallenge(id)?.Lost;
        }

        private void Loop(HttpListener l)
        {
            try
            {
                while (true)
                {
                    HttpListenerContext ctx = l.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
                }
            }
            catch (Exception)
            {
                // closed by Stop
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            int status = 200;
            string body;
            try
            {
                // GET values come in the query string, POST values in a form-urlencoded body.
                NameValueCollection q = new NameValueCollection(ctx.Request.QueryString);
                using (StreamReader r = new StreamReader(ctx.Request.InputStream, ctx.Request.ContentEncoding))
                {
                    q.Add(HttpUtility.ParseQueryString(r.ReadToEnd()));
                }
                lock (gate) body = Page(ctx.Request.Url.AbsolutePath, q, ref status);
            }
            catch (Exception e)
            {
                status = 400;
                body = e.Message;
            }
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = (body.StartsWith("[") ? "application/json" : "text/plain") + "; charset=utf-8";
                ctx.Response.Close(Encoding.UTF8.GetBytes(body), true);
            }
            catch (Exception)
            {
                // the client went away
            }
        }

        // Runs under the lock; a bad number throws and becomes a 400.
        private string Page(string path, NameValueCollection q, ref int status)
        {
            int pos = string.IsNullOrEmpty(q["pos"]) ? 0 : Math.Max(0, int.Parse(q["pos"], CultureInfo.InvariantCulture));
            switch (path)
            {
                case "/isConnected.php":
                    return "1";
                case "/isPlayerExcist.php":
                    return Rows(players.Where(x => x.Uid == q["UUID"]));
                case "/setPlayerData.php":
                    string score = Number(q["score"]);
                    if (string.IsNullOrEmpty(q["uid"])) throw new ArgumentException("uid missing");
                    Player p = Find(q["uid"]);
                    if (p == null) players.Add(p = new Player { Uid = q["uid"] });
                    p.Name = q["name"] ?? p.Name ?? "";
                    p.Score = score;
                    return "1";
                case "/setHighScore.php":
                    score = Number(q["score"]);
                    p = Find(q["uid"]);
                    if (p == null) return "0";
                    p.Score = score;
                    return "1";
                case "/getTop5.php":
                    return Rows(players.OrderBy(x => float.Parse(x.Score, CultureInfo.InvariantCulture)).Take(5));
                case "/playerData0.php":
                    return Rows(players.Skip(pos).Take(5));
                case "/challenge.php":
                    challenges.Add(new Challenge { Id = (challenges.Count + 1).ToString(CultureInfo.InvariantCulture), From = q["from"], To = q["to"], Name = q["name"], Score = Number(q["score"]) });
                    return "1";
                case "/getChallenges.php":
                    return Json(challenges.Where(c => !c.Answered && c.To == q["uid"]).Skip(pos).Take(5)
                        .Select(c => new[] { c.Id, c.From, Find(c.From)?.Name ?? c.Name ?? "", c.Score, c.Win, c.Lost }),
                        "ID", "UID", "NAME", "highscore", "win", "loose");
                case "/getSentChallenges.php":
                    return Json(challenges.Where(c => c.From == q["uid"]).Skip(pos).Take(5)
                        .Select(c => new[] { c.To, Find(c.To)?.Name ?? "", c.Score }), "UID", "NAME", "highscore");
                case "/setWin.php":
                    Challenge ch = FindChallenge(q["uid"]);
                    if (ch == null) return "0";
                    ch.Win = q["win"] ?? ch.Win;
                    ch.Lost = q["lost"] ?? ch.Lost;
                    ch.Answered = true;
                    return "1";
                default:
                    status = 404;
                    return "not found";
            }
        }

        private Player Find(string uid)
        {
            return players.FirstOrDefault(x => x.Uid == uid);
        }

        private Challenge FindChallenge(string id)
        {
            return challenges.FirstOrDefault(x => x.Id == id);
        }

        // Parses a posted number with the invariant culture and gives it back in canonical text.
        private static string Number(string s)
        {
            return float.Parse(s ?? "", NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        private static string Rows(IEnumerable<Player> list)
        {
            return Json(list.Select(x => new[] { x.Uid, x.Name, x.Score }), "UID", "NAME", "highscore");
        }

        // A JSON array of objects; each row holds the values for the given keys in order.
        private static string Json(IEnumerable<string[]> rows, params string[] keys)
        {
            return JsonSerializer.Serialize(rows.Select(r => Enumerable.Range(0, keys.Length).ToDictionary(i => keys[i], i => r[i])));
        }
    }
}
