// Stand-in for the game's scores server. A form POST of player_id, game_id and score to
// /users/ID/scores stores the score and answers 201; a GET of that address answers 200 with the
// user's scores, best first: {"scores":[{"score":N},...]}. Scores are kept in a file when one is
// given, so a later run still has them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace Stubs
{
    public static class ScoresServer
    {
        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : "http://localhost:5080/", args.Length > 1 ? args[1] : null);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Serves on prefix (e.g. http://localhost:5080/) until stopped.</summary>
        public static HttpListener Start(string prefix, string file = null)
        {
            var scores = new List<string>(file != null && File.Exists(file) ? File.ReadAllLines(file) : new string[0]);
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() => {
                try
                {
                    while (true) Answer(listener.GetContext(), scores, file);
                }
                catch (Exception) when (!listener.IsListening) { }
            }) { IsBackground = true }.Start();
            return listener;
        }

        /// <summary>Each stored line is "user game score".</summary>
        static void Answer(HttpListenerContext context, List<string> scores, string file)
        {
            string user = context.Request.Url.AbsolutePath.Split('/').Reverse().Skip(1).First();
            string body = "{}";
            context.Response.StatusCode = 200;
            lock (scores)
                if (context.Request.HttpMethod == "POST")
                {
                    var form = System.Web.HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
                    scores.Add(user + " " + form["game_id"] + " " + int.Parse(form["score"]));
                    if (file != null) File.WriteAllLines(file, scores);
                    Console.WriteLine("scores server: stored " + form["score"] + " for player " + form["player_id"] + " in " + form["game_id"]);
                    context.Response.StatusCode = 201;
                }
                else
                {
                    IEnumerable<int> best = scores.Select(s => s.Split(' ')).Where(s => s[0] == user).Select(s => int.Parse(s[2])).OrderByDescending(s => s);
                    body = "{\"scores\":[" + string.Join(",", best.Select(s => "{\"score\":" + s + "}")) + "]}";
                }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
