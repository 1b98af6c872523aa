// Stand-in for GaldeDex's web service, which cannot be reached: an HttpListener on 127.0.0.1 answering
// the requests of GaldeDex's WebService, SessionService, UpdateService and FeedbackService. It keeps
// what is put (competitions, grid files, reports, feedback) in memory. Its sign-in is a plain stand-in:
// any non-empty e-mail and password get a session; nothing else is checked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GaldeDex.Stubs
{
    public sealed class WebServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<long, JsonObject> competitions = new Dictionary<long, JsonObject>();
        private readonly List<byte[]> grids = new List<byte[]>();
        private readonly SortedDictionary<string, byte[]> reports = new SortedDictionary<string, byte[]>();
        private readonly List<Dictionary<string, string>> feedback = new List<Dictionary<string, string>>();
        private long lastId;

        /// <summary>Port 0 takes a free one.</summary>
        public WebServer(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        public string Url { get; }

        /// <summary>The program version offered to the update check.</summary>
        public string Version { get; set; } = "1.0.0.0";

        /// <summary>The new version's setup file.</summary>
        public byte[] Setup { get; set; }

        /// <summary>The grid files put, as received; a grid's id is its place in the list plus one.</summary>
        public IReadOnlyList<byte[]> Grids => grids;

        /// <summary>The feedback posted, one form each.</summary>
        public IReadOnlyList<Dictionary<string, string>> Feedback => feedback;

        /// <summary>The user agent of the last request.</summary>
        public string UserAgent { get; private set; }

        public void Dispose()
        {
            listener.Close();
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }

                try { Answer(context.Request, context.Response); }
                catch (Exception) { context.Response.StatusCode = 500; }
                context.Response.Close();
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            var path = request.Url.AbsolutePath.TrimEnd('/');
            var raw = new MemoryStream();
            request.InputStream.CopyTo(raw);
            var body = Encoding.UTF8.GetString(raw.ToArray());
            var post = request.HttpMethod == "POST";
            UserAgent = request.UserAgent;
            byte[] answer = null;

            if (post && path == "/api/login")
                answer = Login(Form(body));
            else if (post && path == "/api/feedback")
            {
                feedback.Add(Form(body));
                answer = Text(feedback.Count.ToString());
            }
            else if (post && path == "/api/competitions")
                answer = Text(PutCompetition(JsonNode.Parse(body).AsObject()).ToString());
            else if (!post && path == "/api/competitions")
                answer = Text(new JsonArray(competitions.Select(c => (JsonNode)Summary(c.Key, c.Value)).ToArray()).ToJsonString());
            else if (!post && path.StartsWith("/api/competitions/") && competitions.TryGetValue(long.Parse(path.Substring(18)), out var competition))
                answer = Text(Full(long.Parse(path.Substring(18)), competition).ToJsonString());
            else if (post && path == "/api/grids")
            {
                grids.Add(raw.ToArray());
                answer = Text(new JsonObject { ["id"] = grids.Count }.ToJsonString());
            }
            else if (!post && path == "/api/version")
                answer = Text(Version);
            else if (!post && path == "/files/setup")
                answer = Setup;
            else if (post && path == "/api/reports" && !string.IsNullOrEmpty(request.QueryString["name"]))
            {
                reports[request.QueryString["name"]] = Encoding.UTF8.GetBytes(body);
                answer = Text(request.QueryString["name"]);
            }
            else if (!post && path == "/api/reports")
                answer = Text(new JsonArray(reports.Keys.Select(k => (JsonNode)k).ToArray()).ToJsonString());
            else if (!post && path == "/files/reports" && reports.ContainsKey(request.QueryString["name"] ?? string.Empty))
                answer = reports[request.QueryString["name"]];

            if (answer == null)
            {
                response.StatusCode = path == "/api/login" ? 403 : 404;
                return;
            }
            response.OutputStream.Write(answer, 0, answer.Length);
        }

        private static byte[] Text(string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        /// <summary>The form body starts with '&amp;', as the program sends it.</summary>
        private static Dictionary<string, string> Form(string body)
        {
            return body.Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split('=', 2))
                .ToDictionary(pair => WebUtility.UrlDecode(pair[0]), pair => pair.Length > 1 ? WebUtility.UrlDecode(pair[1]) : string.Empty);
        }

        private byte[] Login(Dictionary<string, string> form)
        {
            if (string.IsNullOrEmpty(form.GetValueOrDefault("email")) || string.IsNullOrEmpty(form.GetValueOrDefault("password")))
                return null;

            var session = new JsonObject
            {
                ["user"] = form["email"],
                ["user_id"] = (++lastId).ToString(),
                ["expires"] = DateTime.Now.AddDays(1).ToString("s")
            };
            return Text(session.ToJsonString());
        }

        /// <summary>A competition with a known extid replaces that one; any other gets a new id.</summary>
        private long PutCompetition(JsonObject competition)
        {
            var extId = (long?)competition["extid"];
            var id = extId.HasValue && competitions.ContainsKey(extId.Value) ? extId.Value : ++lastId;
            competitions[id] = competition;
            return id;
        }

        private static JsonArray Teams(JsonObject competition)
        {
            return competition["teams"] as JsonArray ?? new JsonArray();
        }

        private static JsonObject Summary(long id, JsonObject competition)
        {
            var teams = Teams(competition);
            var summary = new JsonObject
            {
                ["id"] = id,
                ["name"] = competition["name"]?.DeepClone(),
                ["place"] = competition["location"]?.DeepClone(),
                ["datefrom"] = competition["datefrom"]?.DeepClone(),
                ["dateto"] = competition["dateto"]?.DeepClone(),
                ["request_count"] = teams.Count,
                ["athletes_count"] = teams.Sum(t => (t["athletes"] as JsonArray)?.Count ?? 0)
            };
            // The level the competition was made with, if any.
            if (competition["competitiontype"] != null)
                summary["competitiontype"] = competition["competitiontype"].DeepClone();
            return summary;
        }

        /// <summary>Each team put comes back as a request with its athletes.</summary>
        private static JsonObject Full(long id, JsonObject competition)
        {
            var result = Summary(id, competition);
            var requests = new JsonArray();
            var athleteId = 0;
            var teamId = 0;
            foreach (var team in Teams(competition))
            {
                teamId++;
                var athletes = new JsonArray();
                foreach (var put in (team["athletes"] as JsonArray) ?? new JsonArray())
                {
                    var athlete = put.DeepClone().AsObject();
                    athlete["sername"] = athlete["surname"]?.DeepClone();
                    athlete.Remove("surname");
                    athlete["id"] = ++athleteId;
                    athlete["team_id"] = teamId;
                    athletes.Add(athlete);
                }
                requests.Add(new JsonObject
                {
                    ["id"] = teamId,
                    ["name"] = team["name"]?.DeepClone(),
                    ["athletes"] = athletes,
                    ["teams"] = new JsonArray(new JsonObject { ["id"] = teamId, ["name"] = team["name"]?.DeepClone() })
                });
            }
            result["requests"] = requests;
            return result;
        }
    }
}
