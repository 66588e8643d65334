// Stand-in for the game's server: serves the files of www/ (channel info, icons), the banned-word
// list in the form WordManager reads, and the score URL that StageManager.SaveUrl builds, keeping
// each school's latest score and answering its place and the table. Listens on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace GameServer
{
    public static class Program
    {
        const string WordsPath = "/channel/words.json"; // WordManager 的地址
        const string WordsFile = "channel/words.txt";   // 一行一个屏蔽词
        const string SavePath = "/app/save.php";        // info 中的 saveurl
        const int TopCount = 50;                        // 排行榜条数

        sealed class Entry
        {
            public string Name;
            public long Time, Level, Score;
        }

        // kind -> user_key -> 最新成绩 (先到先排)
        static readonly Dictionary<string, List<KeyValuePair<string, Entry>>> _boards = new Dictionary<string, List<KeyValuePair<string, Entry>>>();
        static string _root;

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8642;
            _root = Path.Combine(AppContext.BaseDirectory, "www");
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/ (files from " + _root + ")");
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                int code;
                try { code = Handle(ctx); }
                catch (Exception e) { code = Reply(ctx.Response, 500, "text/plain", e.Message); }
                Console.WriteLine(ctx.Request.HttpMethod + " " + ctx.Request.RawUrl + " -> " + code);
            }
        }

        static int Handle(HttpListenerContext ctx)
        {
            string raw = ctx.Request.RawUrl;
            int q = raw.IndexOf('?');
            string path = q < 0 ? raw : raw.Substring(0, q);
            string query = q < 0 ? string.Empty : raw.Substring(q + 1);
            if (path == WordsPath) { return Words(ctx.Response); }
            if (path == SavePath) { return Save(ctx.Response, query); }
            string file = Path.GetFullPath(Path.Combine(_root, Uri.UnescapeDataString(path).TrimStart('/')));
            if (!file.StartsWith(_root + Path.DirectorySeparatorChar) || !File.Exists(file))
            {
                return Reply(ctx.Response, 404, "text/plain", "not found");
            }
            string ext = Path.GetExtension(file);
            string type = ext == ".png" ? "image/png" : (ext == ".json" ? "application/json" : "text/plain") + "; charset=utf-8";
            return Reply(ctx.Response, 200, type, File.ReadAllBytes(file));
        }

        // {"data":"<base64 of the words joined by |>"}: written by hand, WordManager only undoes \/
        static int Words(HttpListenerResponse res)
        {
            string[] words = File.ReadAllLines(Path.Combine(_root, WordsFile), Encoding.UTF8)
                .Select(w => w.Trim()).Where(w => w.Length > 0).ToArray();
            string data = Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Join("|", words)));
            return Reply(res, 200, "application/json", "{\"data\":\"" + data + "\"}");
        }

        // ?plat_id&user_key&name&kind&time&level&score&token, token = md5 hex of the reversed query before &token
        static int Save(HttpListenerResponse res, string query)
        {
            int t = query.LastIndexOf("&token=", StringComparison.Ordinal);
            if (t < 0) { return Reply(res, 403, "application/json", "{\"error\":\"token\"}"); }
            string signed = query.Substring(0, t);
            char[] rev = signed.ToCharArray();
            Array.Reverse(rev);
            string want = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(new string(rev))));
            if (!string.Equals(want, query.Substring(t + 7), StringComparison.OrdinalIgnoreCase))
            {
                return Reply(res, 403, "application/json", "{\"error\":\"token\"}");
            }
            var args = new Dictionary<string, string>();
            foreach (string pair in signed.Split('&'))
            {
                int e = pair.IndexOf('=');
                if (e > 0) { args[pair.Substring(0, e)] = WebUtility.UrlDecode(pair.Substring(e + 1)); }
            }
            string user, kind;
            if (!args.TryGetValue("user_key", out user) || !args.TryGetValue("kind", out kind))
            {
                return Reply(res, 400, "application/json", "{\"error\":\"args\"}");
            }
            List<KeyValuePair<string, Entry>> board;
            if (!_boards.TryGetValue(kind, out board)) { _boards[kind] = board = new List<KeyValuePair<string, Entry>>(); }
            long time, level, score;
            // 学院不存在时不带 level/score: 只回排行
            if (args.ContainsKey("level") && args.ContainsKey("score") &&
                long.TryParse(args["level"], out level) && long.TryParse(args["score"], out score))
            {
                long.TryParse(args.GetValueOrDefault("time"), out time);
                var entry = new Entry { Name = args.GetValueOrDefault("name") ?? string.Empty, Time = time, Level = level, Score = score };
                int i = board.FindIndex(p => p.Key == user);
                if (i < 0) { board.Add(new KeyValuePair<string, Entry>(user, entry)); }
                else { board[i] = new KeyValuePair<string, Entry>(user, entry); }
            }
            var sorted = board.OrderByDescending(p => p.Value.Score).ToList(); // 稳定排序: 同分先到先排
            int rank = sorted.FindIndex(p => p.Key == user) + 1;                // 未上榜为 0
            var reply = new
            {
                rank = rank,
                ranks = sorted.Take(TopCount).Select(p => new { name = p.Value.Name, time = p.Value.Time, score = p.Value.Score, level = p.Value.Level })
            };
            return Reply(res, 200, "application/json",
                JsonSerializer.Serialize(reply, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }

        static int Reply(HttpListenerResponse res, int code, string type, string text)
        {
            return Reply(res, code, type + "; charset=utf-8", Encoding.UTF8.GetBytes(text));
        }

        static int Reply(HttpListenerResponse res, int code, string type, byte[] body)
        {
            res.StatusCode = code;
            res.ContentType = type;
            res.ContentLength64 = body.Length;
            res.OutputStream.Write(body, 0, body.Length);
            res.Close();
            return code;
        }
    }
}
