// Stand-in for the game's PHP score server (not rebuilt; a plain replacement that keeps its table in
// a CSV file).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace ScoreServer
{
    public class ScoreServerHost : IDisposable
    {
        const string Prefix = "/app_api/score/getaplus/";

        class User
        {
            public string Id, Name, UData;
            public int Score, ScoreLastWeek, SystemReset;
        }

        readonly List<User> users = new List<User>();   // insertion order
        readonly object gate = new object();
        readonly string file;
        HttpListener listener;

        public string Url { get; private set; }

        /// <summary>The table is kept in file (the seed's form, the stored udata last), read here
        /// and written on each change.</summary>
        public ScoreServerHost(string file)
        {
            this.file = file;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            if (File.Exists(file)) Read(file, true);
        }

        /// <summary>Adds the seed's rows, replacing users of the same ID.</summary>
        public void LoadCsv(string path)
        {
            Read(path, false);
            lock (gate) Save();
        }

        void Read(string path, bool withData)
        {
            foreach (string raw in File.ReadAllLines(path, Encoding.UTF8))
            {
                if (raw.Trim().Length == 0) continue;
                string[] f = raw.Split(',');
                if (f[0].Trim() == "userid") continue;
                int n = f.Length - (withData ? 1 : 0);
                if (n < 5) throw new FormatException("bad score CSV line: " + raw);
                // userid first, three numbers last, the name is what lies between (it may hold commas)
                var u = new User
                {
                    Id = f[0],
                    Name = string.Join(",", f, 1, n - 4),
                    Score = int.Parse(f[n - 3].Trim()),
                    ScoreLastWeek = int.Parse(f[n - 2].Trim()),
                    SystemReset = int.Parse(f[n - 1].Trim()),
                    UData = withData && f[n].Length > 0 ? f[n] : null,
                };
                lock (gate) { users.RemoveAll(x => x.Id == u.Id); users.Add(u); }
            }
        }

        // Called under the gate after each change.
        void Save()
        {
            var sb = new StringBuilder();
            foreach (User u in users)
                sb.Append(u.Id).Append(',').Append(u.Name).Append(',').Append(u.Score).Append(',').Append(u.ScoreLastWeek)
                  .Append(',').Append(u.SystemReset).Append(',').Append(u.UData).Append('\n');
            File.WriteAllText(file, sb.ToString());
        }

        public void Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            listener = new HttpListener();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Loop);
        }

        public void Dispose()
        {
            HttpListener l = listener;
            listener = null;
            if (l != null) { try { l.Stop(); l.Close(); } catch (ObjectDisposedException) { } }
        }

        public string UserData(string userid)
        {
            lock (gate) { User u = Find(userid); return u == null ? null : u.UData; }
        }

        async Task Loop()
        {
            HttpListener l = listener;
            while (l != null && l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await l.GetContextAsync(); }
                catch (Exception) { return; }   // stopped
                try { Handle(ctx); }
                catch (Exception e) { Console.WriteLine("server: error " + e.Message); try { ctx.Response.Abort(); } catch { } }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            string path = req.Url.AbsolutePath;
            NameValueCollection p = HttpUtility.ParseQueryString(req.Url.Query);
            if (req.HasEntityBody)
            {
                string body;
                using (var r = new StreamReader(req.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
                NameValueCollection form = HttpUtility.ParseQueryString(body);
                foreach (string k in form.AllKeys) if (k != null) p[k] = form[k];
            }
            string shown = req.RawUrl;
            string reply = path.StartsWith(Prefix) ? Answer(path.Substring(Prefix.Length), p) : null;
            HttpListenerResponse res = ctx.Response;
            if (reply == null)
            {
                Console.WriteLine("server: " + shown + " -> 404");
                res.StatusCode = 404;
                res.Close();
                return;
            }
            int a = reply.IndexOf("<rt_code>") + 9;
            Console.WriteLine("server: " + shown + " -> rt_code " + reply.Substring(a, reply.IndexOf('<', a) - a));
            byte[] bytes = new UTF8Encoding(false).GetBytes(reply);
            res.ContentType = "text/xml; charset=utf-8";
            res.ContentLength64 = bytes.Length;
            res.OutputStream.Write(bytes, 0, bytes.Length);
            res.Close();
        }

        // The reply for one call, or null for an unknown one (404).
        string Answer(string call, NameValueCollection p)
        {
            string id = p["userid"];
            lock (gate)
            {
                User u = Find(id);
                switch (call)
                {
                    case "set_user.php":
                        if (string.IsNullOrEmpty(id)) return Result(200, "");
                        if (u != null)
                        {
                            if (p["type"] != "fb") return Result(100, "");
                            u.Name = p["name"] ?? u.Name;
                            return Changed();
                        }
                        users.Add(new User { Id = id, Name = p["name"] ?? "" });
                        return Changed();
                    case "set_score.php":
                        int score;
                        if (u == null || !int.TryParse(p["score"], out score)) return Result(200, "");
                        u.Score = score;
                        return Changed();
                    case "get_score.php":
                        var sb = new StringBuilder();
                        if (u != null)
                            sb.Append("<my_score><score>").Append(u.Score).Append("</score><ranking>").Append(Rank(u.Score))
                              .Append("</ranking><name>").Append(Esc(u.Name)).Append("</name></my_score>");
                        foreach (User x in users.OrderByDescending(x => x.Score)) Entry(sb, "user_score", x.Id, x);
                        return Result(0, sb.ToString());
                    case "get_friend_score.php":
                        var fb = new StringBuilder();
                        foreach (string fid in (p["ids"] ?? "").Split(','))
                            if (fid.Length > 0) Entry(fb, "friend", fid, Find(fid));
                        return Result(0, fb.ToString());
                    case "set_user_data.php":
                        if (u == null) return Result(200, "");
                        u.UData = p["udata"];
                        return Changed();
                    default:
                        return null;
                }
            }
        }

        void Entry(StringBuilder sb, string tag, string id, User u)
        {
            int score = u == null ? 0 : u.Score;
            sb.Append('<').Append(tag).Append("><userid>").Append(Esc(id)).Append("</userid><score>").Append(score)
              .Append("</score><ranking>").Append(Rank(score)).Append("</ranking><name>").Append(Esc(u == null ? "" : u.Name))
              .Append("</name><score_last_week>").Append(u == null ? 0 : u.ScoreLastWeek)
              .Append("</score_last_week><system_reset>").Append(u == null ? 0 : u.SystemReset)
              .Append("</system_reset></").Append(tag).Append('>');
        }

        User Find(string id) => string.IsNullOrEmpty(id) ? null : users.Find(x => x.Id == id);
        int Rank(int score) => 1 + users.Count(x => x.Score > score);
        static string Esc(string s) => SecurityElement.Escape(s ?? "");
        string Changed() { Save(); return Result(0, ""); }
        static string Result(int code, string rest) => "<result><rt_code>" + code + "</rt_code>" + rest + "</result>";
    }
}
